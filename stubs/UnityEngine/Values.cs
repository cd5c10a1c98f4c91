// Stand-in for Unity's engine API: colour, rect, bounds, curves (not Unity's code).
using System;

namespace UnityEngine;

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) { }
	public static Color white => new(1, 1, 1);
	public static Color black => new(0, 0, 0);
	public static Color red => new(1, 0, 0);
	public static Color green => new(0, 1, 0);
	public static Color Lerp(Color x, Color y, float t) { t = Mathf.Clamp01(t); return x + (y - x) * t; }
	public static Color operator +(Color x, Color y) => new(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
	public static Color operator -(Color x, Color y) => new(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
	public static Color operator *(Color x, float d) => new(x.r * d, x.g * d, x.b * d, x.a * d);
}

public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
	public static bool operator !=(Rect a, Rect b) => !(a == b);
	public override bool Equals(object o) => o is Rect r && this == r;
	public override int GetHashCode() => HashCode.Combine(x, y, width, height);
}

public struct Bounds
{
	public Vector3 center, extents;
	public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
	public Vector3 size { get => extents * 2; set => extents = value / 2; }
}

public struct Keyframe
{
	public float time, value;
	public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

[Serializable]
public class AnimationCurve
{
	public Keyframe[] keys;
	public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
	/// <summary>
	/// Joins keys with straight lines, where Unity interpolates between keys along their tangents.
	/// </summary>
	public float Evaluate(float t)
	{
		var k = keys;
		int i = 0, n = k.Length - 1;
		if (n < 0) return 0;
		if (t <= k[0].time) return k[0].value;
		if (t >= k[n].time) return k[n].value;
		while (t > k[i + 1].time) i++;
		return Mathf.Lerp(k[i].value, k[i + 1].value, (t - k[i].time) / (k[i + 1].time - k[i].time));
	}
	public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new(new Keyframe(t0, v0), new Keyframe(t1, v1));
}

public static class Mathf
{
	public const float PI = (float)Math.PI, Deg2Rad = PI / 180, Rad2Deg = 57.29578f;
	public static float Abs(float f) => Math.Abs(f);
	public static float Min(float a, float b) => a < b ? a : b;
	public static int Min(int a, int b) => a < b ? a : b;
	public static float Max(float a, float b) => a > b ? a : b;
	public static int Max(int a, int b) => a > b ? a : b;
	public static float Sin(float f) => (float)Math.Sin(f);
	public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	public static float Floor(float f) => (float)Math.Floor(f);
	public static int CeilToInt(float f) => (int)Math.Ceiling(f);
	public static float Sign(float f) => f >= 0 ? 1 : -1;
	public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
	public static float Clamp01(float v) => Clamp(v, 0, 1);
	public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	public static float MoveTowards(float a, float b, float d) => Math.Abs(b - a) <= d ? b : a + Sign(b - a) * d;
}

public static class Random
{
	static System.Random r = new System.Random();
	/// <summary>
	/// NextDouble never yields 1, while Unity's Random.value can also return 1.
	/// </summary>
	public static float value => (float)r.NextDouble();
	public static int Range(int min, int max) => min < max ? r.Next(min, max) : min;
}
