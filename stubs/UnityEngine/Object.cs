// Stand-in for Unity's engine API: object model and transform hierarchy (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static UnityEngine.EngineHost;

namespace UnityEngine;

public class Object
{
	static int ids;
	internal int eId = ++ids;
	internal bool eDead;
	string n = "";
	public virtual string name { get => n; set => n = value; }
	internal static bool eAlive(Object o) => o is not null && !o.eDead;
	public static implicit operator bool(Object exists) => eAlive(exists);
	/// <summary>
	/// A destroyed object equals null, as in Unity, but here two different destroyed objects also
	/// compare equal, where Unity compares their instance ids and finds them unequal.
	/// </summary>
	public static bool operator ==(Object a, Object b) => !eAlive(a) || !eAlive(b) ? !eAlive(a) && !eAlive(b) : ReferenceEquals(a, b);
	public static bool operator !=(Object a, Object b) => !(a == b);
	public override bool Equals(object o) => ReferenceEquals(this, o) || o is null && eDead;
	public override int GetHashCode() => eId;
	public override string ToString() => name + " (" + GetType().FullName + ")";
	public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);
	public static void Destroy(Object obj, float t = 0) { if (obj is not null) dq.Add((obj, Time.t + t)); }
	public static void DestroyObject(Object obj, float t = 0) => Destroy(obj, t);
	public static void DestroyImmediate(Object obj) => Kill(obj);
	public static void DontDestroyOnLoad(Object target)
	{
		var g = (target as GameObject) ?? (target as Component)?.gameObject;
		if (g is not null) g.transform.root.gameObject.eKeep = true;
	}
	public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
	public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	public static Object[] FindObjectsOfType(Type type)
	{
		var gs = live.Where(g => !g.eDead && g.activeInHierarchy);
		// For typeof(Object) this stub returns only game objects, since Object is assignable from
		// GameObject; Unity would also return their components.
		return (type.IsAssignableFrom(typeof(GameObject)) ? gs.Cast<Object>() : gs.SelectMany(g => g.eComps)).Where(type.IsInstanceOfType).ToArray();
	}
}

public class GameObject : Object
{
	internal List<Component> eComps = new();
	internal bool eAct = true, eKeep, eAsset;
	readonly Transform t;
	public string tag = "Untagged";
	public int layer;
	public GameObject(string name)
	{
		this.name = name;
		eAsset = assetMode > 0;
		t = (Transform)eAttach(new Transform());
		if (!eAsset) live.Add(this);
	}
	public Transform transform => t;
	public GameObject gameObject => this;
	public bool activeSelf => eAct;
	public bool activeInHierarchy => eAct && (t.eP is null || t.eP.gameObject.activeInHierarchy);
	public void SetActive(bool value)
	{
		if (eAct == value) return;
		bool was = activeInHierarchy;
		eAct = value;
		eActiveChanged(was);
	}
	internal void eActiveChanged(bool was)
	{
		if (was != activeInHierarchy && !eAsset && !eDead) Propagate(this, !was);
	}
	internal Component eAttach(Component c)
	{
		c.eGo = this;
		eComps.Add(c);
		if (eAsset || c is Transform) return c;
		if (depth > 0) { c.ePend = true; pending.Add(c); }
		else if (activeInHierarchy) Wake(c);
		return c;
	}
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type type)
	{
		foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			if (GetComponent(r.t) is null) AddComponent(r.t);
		return eAttach((Component)Activator.CreateInstance(type, true));
	}
	public Component GetComponent(Type type) => eComps.FirstOrDefault(type.IsInstanceOfType);
	public T GetComponent<T>() => eComps.OfType<T>().FirstOrDefault();
	public T[] GetComponents<T>() => eComps.OfType<T>().ToArray();
	public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
	public T[] GetComponentsInChildren<T>(bool includeInactive = false)
	{
		var r = new List<T>();
		eCollect(r, includeInactive);
		return r.ToArray();
	}
	void eCollect<T>(List<T> r, bool inc)
	{
		if (!inc && !activeInHierarchy) return;
		r.AddRange(eComps.OfType<T>());
		foreach (var k in t.eKids) k.gameObject.eCollect(r, inc);
	}
	public T GetComponentInParent<T>()
	{
		for (var x = t; x is not null; x = x.eP)
			if (x.gameObject.activeInHierarchy && x.gameObject.GetComponent<T>() is T c) return c;
		return default;
	}
	public static GameObject Find(string name) => live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	public void SendMessage(string methodName, object value = null)
	{
		if (!activeInHierarchy) return;
		bool any = false;
		foreach (var c in eComps.ToArray()) any |= Call(c, methodName, value);
		if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
	}
}

public class Component : Object
{
	internal GameObject eGo;
	internal bool eAwoken, eStarted, eOnEn, ePend;
	public GameObject gameObject => eGo;
	public Transform transform => eGo?.transform;
	public override string name { get => eGo.name; set => eGo.name = value; }
	public string tag { get => eGo.tag; set => eGo.tag = value; }
	public T GetComponent<T>() => eGo.GetComponent<T>();
	public T[] GetComponents<T>() => eGo.GetComponents<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => eGo.GetComponentInChildren<T>(includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => eGo.GetComponentsInChildren<T>(includeInactive);
	public T GetComponentInParent<T>() => eGo.GetComponentInParent<T>();
	public void SendMessage(string methodName, object value = null) => eGo.SendMessage(methodName, value);
}

public class Behaviour : Component
{
	internal bool eEn = true;
	public bool enabled
	{
		get => eEn;
		set
		{
			if (eEn == value) return;
			eEn = value;
			if (!eAwoken || eDead) return;
			if (value) Wake(this); else Sleep(this);
		}
	}
}

public class MonoBehaviour : Behaviour
{
	public Coroutine StartCoroutine(IEnumerator routine)
	{
		if (eGo.activeInHierarchy) return eRun(routine, null);
		Debug.LogError("Coroutine not started: " + name + " is inactive");
		return null;
	}
	Coroutine eRun(IEnumerator e, string n)
	{
		var c = new Coroutine { o = this, n = n };
		c.s.Push(e);
		cos.Add(c);
		Advance(c);
		return c;
	}
	public void Invoke(string methodName, float time) => eRun(eInv(methodName, time), methodName);
	IEnumerator eInv(string n, float t)
	{
		yield return new WaitForSeconds(t);
		Call(this, n);
	}
}

public sealed class Coroutine
{
	internal MonoBehaviour o;
	internal Stack<IEnumerator> s = new();
	internal object w;
	internal string n;
	internal bool done;
	internal int f;
	internal double at;
}

public class WaitForSeconds { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
public class WaitForSecondsRealtime { internal float s; public WaitForSecondsRealtime(float time) { s = time; } }
public class WaitForEndOfFrame { }

public class AsyncOperation
{
	internal string scene;
	public bool allowSceneActivation = true;
	public float progress { get; internal set; }
	public bool isDone { get; internal set; }
}

public class Transform : Component, IEnumerable
{
	internal Transform eP;
	internal List<Transform> eKids = new();
	internal Vector3 eLp, eLs = Vector3.one;
	internal Quaternion eLr = Quaternion.identity;
	internal Transform() { }
	public Vector3 localPosition { get => eLp; set => eLp = value; }
	public Quaternion localRotation { get => eLr; set => eLr = value; }
	public Vector3 localScale { get => eLs; set => eLs = value; }
	public Vector3 position { get => eP is null ? eLp : eP.TransformPoint(eLp); set => eLp = eP is null ? value : eP.InverseTransformPoint(value); }
	public Quaternion rotation { get => eP is null ? eLr : eP.rotation * eLr; set => eLr = eP is null ? value : Quaternion.Inverse(eP.rotation) * value; }
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	public Vector3 lossyScale => eP is null ? eLs : Vector3.Scale(eP.lossyScale, eLs);
	public Transform parent { get => eP; set => SetParent(value); }
	public Vector3 up => rotation * Vector3.up;
	public Vector3 right => rotation * Vector3.right;
	public Transform root => eP is null ? this : eP.root;
	public int childCount => eKids.Count;
	public void SetParent(Transform parent, bool worldPositionStays = true)
	{
		Vector3 wp = position, ws = lossyScale;
		Quaternion wr = rotation;
		bool was = eGo.activeInHierarchy;
		eP?.eKids.Remove(this);
		eP = parent;
		eP?.eKids.Add(this);
		if (worldPositionStays)
		{
			position = wp;
			rotation = wr;
			Vector3 s = eP is null ? Vector3.one : eP.lossyScale;
			eLs = new Vector3(D(ws.x, s.x), D(ws.y, s.y), D(ws.z, s.z));
		}
		eGo.eActiveChanged(was);
	}
	static float D(float a, float b) => b == 0 ? a : a / b;
	public Transform Find(string n)
	{
		Transform t = this;
		foreach (var s in n.Split('/')) if ((t = t?.eKids.FirstOrDefault(k => k.name == s)) is null) return null;
		return t;
	}
	public Vector3 TransformPoint(Vector3 v)
	{
		v = eLp + eLr * Vector3.Scale(eLs, v);
		return eP is null ? v : eP.TransformPoint(v);
	}
	public Vector3 InverseTransformPoint(Vector3 v)
	{
		v = Quaternion.Inverse(eLr) * ((eP is null ? v : eP.InverseTransformPoint(v)) - eLp);
		return new(D(v.x, eLs.x), D(v.y, eLs.y), D(v.z, eLs.z));
	}
	/// <summary>
	/// Enumerates a copy of the child list, so children detached inside the loop are still visited;
	/// Unity walks the live children by index.
	/// </summary>
	public IEnumerator GetEnumerator() => eKids.ToList().GetEnumerator();
}
