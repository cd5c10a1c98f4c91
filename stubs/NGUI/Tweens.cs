// Stand-in for NGUI's tweens and TypewriterEffect (not the vendor's code).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseInOut }
	public Method method;
	public bool ignoreTimeScale = true;
	public float delay, duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public float tweenFactor;
	float dir = 1, wait;
	bool started;

	/// <summary>
	/// A tween here plays once only; NGUI's loop and ping-pong styles are absent.
	/// </summary>
	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started) { started = true; wait = delay; }
		if (wait > 0) { wait -= dt; return; }
		tweenFactor = Mathf.Clamp01(tweenFactor + dir * (duration > 0 ? dt / duration : 1));
		float f = tweenFactor;
		if (method == Method.EaseInOut) f -= Mathf.Sin(f * 2 * Mathf.PI) / (2 * Mathf.PI);
		OnUpdate(f);
		if (tweenFactor == (dir > 0 ? 1 : 0))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float f);

	public void PlayForward() { dir = 1; enabled = true; }
	public void PlayReverse() { dir = -1; enabled = true; }
	public void ResetAndTweenForward() { started = false; tweenFactor = 0; OnUpdate(0); PlayForward(); }

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		UITweener t = go.GetComponent<T>();
		if (!t) t = go.AddComponent<T>();
		t.started = false;
		t.tweenFactor = 0;
		t.duration = duration;
		t.PlayForward();
		return (T)t;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;

	/// <summary>
	/// Only a UIWidget on the same object is faded, unlike NGUI, which also handles other rect and
	/// renderer types.
	/// </summary>
	protected override void OnUpdate(float f) { var w = GetComponent<UIWidget>(); if (w) w.alpha = from + (to - from) * f; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var t = Begin<TweenAlpha>(go, duration);
		var w = go.GetComponent<UIWidget>();
		t.from = w ? w.alpha : 1;
		t.to = alpha;
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public bool worldSpace;

	protected override void OnUpdate(float f)
	{
		var v = from + (to - from) * f;
		if (worldSpace) transform.position = v; else transform.localPosition = v;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
	{
		var t = Begin<TweenPosition>(go, duration);
		t.worldSpace = worldSpace;
		t.from = worldSpace ? go.transform.position : go.transform.localPosition;
		t.to = pos;
		return t;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate(float f)
	{
		var c = Color.Lerp(from, to, f);
		var w = GetComponent<UIWidget>();
		if (w) w.color = c;
		else { var r = GetComponent<SpriteRenderer>(); if (r) r.color = c; }
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
}

public class TypewriterEffect : MonoBehaviour
{
	public float charsPerSecond = 20;
	UILabel label;
	string full;
	float shown;
	bool reset;

	public bool isActive { get { return reset || full != null && shown < full.Length; } }

	void OnEnable() { reset = true; }

	void Capture()
	{
		if (!reset) return;
		reset = false;
		label = GetComponent<UILabel>();
		full = label.text ?? "";
		shown = 0;
	}

	void Update()
	{
		Capture();
		shown += charsPerSecond * Time.unscaledDeltaTime;
		// Raw characters are revealed, cutting through any markup, unlike NGUI's effect, which
		// skips over encoded tags.
		if (shown >= full.Length) Finish(); else label.text = full.Substring(0, (int)shown);
	}

	public void Finish()
	{
		Capture();
		if (full == null) return;
		shown = full.Length;
		label.text = full;
		enabled = false;
	}
}
