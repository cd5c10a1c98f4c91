// Stand-in for Unity's engine API: built-in components and assets (not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Camera : Behaviour
{
	public float orthographicSize = 5;
	public Rect rect = new Rect(0, 0, 1, 1);
	public static Camera main => EngineHost.live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
		.SelectMany(g => g.eComps).OfType<Camera>().FirstOrDefault(c => c.enabled);
	public float aspect => (float)Screen.width / Screen.height;
	Vector3 Half => new(orthographicSize * aspect, orthographicSize);
	/// <summary>
	/// Always maps as an unrotated orthographic camera over the full screen, ignoring rect, unlike
	/// Unity.
	/// </summary>
	public Vector3 ScreenToWorldPoint(Vector3 p)
	{
		Vector3 c = transform.position, h = Half;
		return new(c.x + (p.x / Screen.width * 2 - 1) * h.x, c.y + (p.y / Screen.height * 2 - 1) * h.y, c.z + p.z);
	}
	public Vector3 WorldToScreenPoint(Vector3 p)
	{
		Vector3 c = transform.position, h = Half;
		return new(((p.x - c.x) / h.x + 1) / 2 * Screen.width, ((p.y - c.y) / h.y + 1) / 2 * Screen.height, p.z - c.z);
	}
	internal bool Sees(Vector3 p)
	{
		Vector3 d = p - transform.position, h = Half;
		return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
	}
}

public class Renderer : Component
{
	public Material material;
	/// <summary>
	/// Unlike Unity, which tests bounds against every camera, this checks only whether the main
	/// camera sees the transform's position.
	/// </summary>
	public bool isVisible => eGo.activeInHierarchy && Camera.main is Camera c && c.Sees(transform.position);
}

public class SpriteRenderer : Renderer
{
	public Color color = Color.white;
	public Sprite sprite;
}

public class BoxCollider : Component { public bool enabled = true; }

public class Collider2D : Behaviour
{
	public Vector2 offset;
	internal Vector2 eC => transform.TransformPoint(offset);
	internal Vector2 eS { get { var s = transform.lossyScale; return new(Math.Abs(s.x), Math.Abs(s.y)); } }
}

public class CircleCollider2D : Collider2D
{
	public float radius = 0.5f;
	internal float eR => radius * Math.Max(eS.x, eS.y);
}

public class BoxCollider2D : Collider2D
{
	public Vector2 size = Vector2.one;
	internal Vector2 eH => Vector2.Scale(size, eS) / 2;
}

public class AudioSource : Behaviour
{
	public void PlayOneShot(AudioClip clip, float volumeScale = 1) => EngineHost.PlayedSounds.Add(clip?.name);
}


public class Material : Object
{
	internal Dictionary<string, float> fs = new();
	public Texture mainTexture;
	public Material() { }
	public Material(Material source)
	{
		name = source.name; mainTexture = source.mainTexture;
		fs = new Dictionary<string, float>(source.fs);
	}
	public void SetFloat(string name, float value) => fs[name] = value;
	public float GetFloat(string name) => fs.TryGetValue(name, out var v) ? v : 0;
}

public class Texture : Object { }
public class RenderTexture : Texture { }
public class Sprite : Object { }
public class Font : Object { }
public class AudioClip : Object { }

public class TextAsset : Object
{
	public TextAsset(string text) { this.text = text; }
	public string text { get; }
}

public class ScriptableObject : Object
{
	public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
	public static ScriptableObject CreateInstance(Type type)
	{
		var o = (ScriptableObject)Activator.CreateInstance(type, true);
		EngineHost.Call(o, "Awake");
		EngineHost.Call(o, "OnEnable");
		return o;
	}
}

public static class Graphics
{
	/// <summary>
	/// Nothing is drawn into dest; the material only gets source as its main texture.
	/// </summary>
	public static void Blit(Texture source, RenderTexture dest, Material mat) { if (mat) mat.mainTexture = source; }
}
