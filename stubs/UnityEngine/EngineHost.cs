// Stand-in for Unity's engine loop and scene loading, driven by the host (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public static class EngineHost
{
	const BindingFlags BF = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	const double E = 1e-5;
	internal static List<GameObject> live = new();
	internal static List<Component> pending = new();
	internal static List<Coroutine> cos = new();
	internal static List<(Object o, double at)> dq = new();
	internal static List<AsyncOperation> ops = new();
	internal static Dictionary<string, Object> assets = new();
	static Dictionary<string, Action> scenes = new();
	static Dictionary<long, (Collider2D, Collider2D)> contacts = new();
	static Dictionary<(Type, string), MethodInfo> mc = new();
	internal static int depth, assetMode;
	internal static string loadReq;
	public static readonly List<string> Log = new(), PlayedSounds = new(), OpenedUrls = new();

	public static void Reset()
	{
		foreach (var g in live.ToArray()) Kill(g);
		live.Clear(); pending.Clear(); cos.Clear(); dq.Clear(); ops.Clear(); assets.Clear(); scenes.Clear(); contacts.Clear();
		depth = assetMode = 0; loadReq = null;
		Input.Reset();
		Log.Clear(); PlayedSounds.Clear(); OpenedUrls.Clear();
		Time.t = Time.ut = Time.lvl = 0; Time.frameCount = 0; Time.timeScale = 1;
		Screen.width = 1280; Screen.height = 720;
		Application.loadedLevelName = ""; Application.isEditor = false;
	}

	public static void RegisterScene(string name, Action build) => scenes[name] = build;
	public static void LoadScene(string name)
	{
		if (!scenes.TryGetValue(name, out var b)) throw new ArgumentException("Scene '" + name + "' is not registered");
		foreach (var g in live.ToArray()) if (g.transform.parent is null && !g.eKeep) Kill(g);
		Application.loadedLevelName = name;
		Time.lvl = Time.t;
		Build(b);
	}

	public static void Build(Action build)
	{
		depth++;
		try { build(); }
		finally
		{
			if (--depth == 0)
			{
				var p = pending.ToArray();
				pending.Clear();
				foreach (var c in p) c.ePend = false;
				foreach (var c in p) if (!c.eDead && c.eGo.activeInHierarchy) Wake(c);
			}
		}
	}

	public static GameObject RegisterPrefab(string path, Func<GameObject> build)
	{
		assetMode++;
		try { var g = build(); assets[path] = g; return g; }
		finally { assetMode--; }
	}
	public static void RegisterAsset(string path, Object asset) => assets[path] = asset;

	public static void Set(object target, string field, object value)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			if (t.GetField(field, BF) is FieldInfo f) { f.SetValue(target, Conv(value, f.FieldType)); return; }
			if (t.GetProperty(field, BF) is PropertyInfo p && p.CanWrite) { p.SetValue(target, Conv(value, p.PropertyType)); return; }
		}
		throw new MissingMemberException(target.GetType().Name, field);
	}
	static object Conv(object v, Type t)
	{
		if (v == null || t.IsInstanceOfType(v)) return v;
		if (t.IsEnum) return Enum.ToObject(t, v);
		return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
	}

	public static void TouchDown(Vector2 screenPos) { Input.pos = screenPos; Input.begin = true; Input.end = false; }
	public static void TouchMove(Vector2 screenPos) => Input.pos = screenPos;
	public static void TouchUp() => Input.end = true;
	public static void KeyDown(KeyCode key) => Input.keyReq = key;

	public static void Run(float seconds)
	{
		double end = Time.ut + seconds;
		while (Time.ut < end - E) Step();
	}
	public static bool RunUntil(Func<bool> cond, float maxSeconds)
	{
		double end = Time.ut + maxSeconds;
		while (!cond())
		{
			if (Time.ut >= end - E) return false;
			Step();
		}
		return true;
	}

	public static void Step(int frames = 1)
	{
		for (int i = 0; i < frames; i++)
		{
			Input.Tick();
			foreach (var b in Behaviours())
				if (!b.eStarted && b.eAwoken && b.eEn && b.eGo.activeInHierarchy) { b.eStarted = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per step, unlike Unity, which runs it on its own fixed
			// timestep, zero or more times a frame.
			Each("FixedUpdate");
			Triggers();
			Each("Update");
			Resume(false);
			Each("LateUpdate");
			foreach (var c in live.SelectMany(g => g.eComps).OfType<Camera>().Where(c => c.enabled).ToArray()) Send(c.eGo, "OnRenderImage", new RenderTexture(), new RenderTexture());
			Resume(true);
			for (int j = 0; j < dq.Count;)
				if (Time.t >= dq[j].at - E) { var o = dq[j].o; dq.RemoveAt(j); Kill(o); } else j++;
			foreach (var a in ops.ToArray())
			{
				a.progress = 0.9f;
				if (!a.allowSceneActivation) continue;
				ops.Remove(a);
				LoadLevel(a.scene);
				a.progress = 1;
				a.isDone = true;
			}
			if (loadReq is string s) { loadReq = null; LoadLevel(s); }
			Time.t += Time.deltaTime;
			// Unscaled time always advances by a fixed 0.02 s per step, not by real elapsed time
			// as in Unity.
			Time.ut += 0.02;
			Time.frameCount++;
		}
	}
	static void LoadLevel(string s)
	{
		if (scenes.ContainsKey(s)) LoadScene(s);
		else Debug.LogError("Scene '" + s + "' couldn't be loaded");
	}

	static MonoBehaviour[] Behaviours() => live.SelectMany(g => g.eComps).OfType<MonoBehaviour>().ToArray();
	static void Each(string m)
	{
		foreach (var b in Behaviours()) if (b.eStarted && b.eEn && !b.eDead && b.eGo.activeInHierarchy) Call(b, m);
	}

	internal static bool Call(object o, string n, params object[] a)
	{
		if (o is Object u && u.eDead) return false;
		var t = o.GetType();
		if (!mc.TryGetValue((t, n), out var m))
		{
			for (var b = t; m == null && b != null && b != typeof(object); b = b.BaseType)
				m = b.GetMethods(BF).FirstOrDefault(x => x.Name == n && x.GetParameters().Length < 3);
			mc[(t, n)] = m;
		}
		if (m == null) return false;
		try
		{
			Array.Resize(ref a, m.GetParameters().Length);
			if (m.Invoke(o, a) is IEnumerator e && o is MonoBehaviour mb) mb.StartCoroutine(e);
		}
		catch (Exception x) { Debug.LogError((x.InnerException ?? x).ToString()); }
		return true;
	}

	internal static void Propagate(GameObject g, bool on)
	{
		foreach (var c in g.eComps.ToArray())
			if (on) Wake(c);
			else { Sleep(c); foreach (var co in cos) if (ReferenceEquals(co.o, c) && co.n == null) co.done = true; }
		foreach (var k in g.transform.eKids.ToArray()) if (k.gameObject.eAct) Propagate(k.gameObject, on);
	}
	internal static void Wake(Component c)
	{
		if (c.eDead || c.ePend || c.eGo.eAsset) return;
		if (!c.eAwoken) { c.eAwoken = true; Call(c, "Awake"); }
		if (!c.eOnEn && (c is not Behaviour b || b.eEn) && c.eGo.activeInHierarchy) { c.eOnEn = true; Call(c, "OnEnable"); }
	}
	internal static void Sleep(Component c)
	{
		if (c.eOnEn) { c.eOnEn = false; Call(c, "OnDisable"); }
	}

	internal static void Kill(Object o)
	{
		if (o is null || o.eDead) return;
		if (o is GameObject g)
		{
			foreach (var k in g.transform.eKids.ToArray()) Kill(k.gameObject);
			foreach (var c in g.eComps.ToArray()) KillC(c);
			g.transform.eP?.eKids.Remove(g.transform);
			live.Remove(g);
		}
		else if (o is Component c)
		{
			if (c is Transform) return;
			KillC(c);
			c.eGo.eComps.Remove(c);
		}
		o.eDead = true;
	}
	static void KillC(Component c)
	{
		Sleep(c);
		if (c.eAwoken) Call(c, "OnDestroy");
		c.eDead = true;
	}

	internal static void Advance(Coroutine c)
	{
		while (!c.done)
		{
			if (c.s.Count == 0) { c.done = true; return; }
			var e = c.s.Peek();
			bool more;
			try { more = e.MoveNext(); }
			catch (Exception x) { Debug.LogError(x.ToString()); c.done = true; return; }
			if (!more) { c.s.Pop(); continue; }
			var y = e.Current;
			if (y is IEnumerator n) { c.s.Push(n); continue; }
			c.w = y;
			c.f = Time.frameCount;
			c.at = y is WaitForSeconds w ? Time.t + w.s : y is WaitForSecondsRealtime r ? Time.ut + r.s : 0;
			return;
		}
	}
	static void Resume(bool eof)
	{
		foreach (var c in cos.ToArray())
		{
			if (c.done) continue;
			if (c.o.eDead) { c.done = true; continue; }
			bool later = Time.frameCount > c.f;
			if (eof ? c.w is WaitForEndOfFrame : c.w switch
			{
				WaitForEndOfFrame => false,
				WaitForSeconds => later && Time.t >= c.at - E,
				WaitForSecondsRealtime => later && Time.ut >= c.at - E,
				Coroutine k => k.done,
				AsyncOperation a => a.isDone,
				_ => later
			}) Advance(c);
		}
		cos.RemoveAll(c => c.done);
	}

	/// <summary>
	/// Every pair of enabled 2D colliders on different objects that overlap gets enter and exit
	/// messages; unlike Unity, no Rigidbody2D or isTrigger is needed, and OnTriggerStay2D is never
	/// sent.
	/// </summary>
	static void Triggers()
	{
		var cs = live.Where(g => g.activeInHierarchy).SelectMany(g => g.eComps).OfType<Collider2D>().Where(c => c.eEn).ToArray();
		var now = new Dictionary<long, (Collider2D, Collider2D)>();
		for (int i = 0; i < cs.Length; i++)
			for (int j = i + 1; j < cs.Length; j++)
				if (!ReferenceEquals(cs[i].eGo, cs[j].eGo) && Overlap(cs[i], cs[j]))
				{
					var (a, b) = cs[i].eId < cs[j].eId ? (cs[i], cs[j]) : (cs[j], cs[i]);
					now[(long)a.eId << 32 | (uint)b.eId] = (a, b);
				}
		var old = contacts;
		contacts = now;
		foreach (var kv in old) if (!now.ContainsKey(kv.Key)) Pair(kv.Value, "OnTriggerExit2D");
		foreach (var kv in now) if (!old.ContainsKey(kv.Key)) Pair(kv.Value, "OnTriggerEnter2D");
	}
	static void Pair((Collider2D a, Collider2D b) p, string m)
	{
		Send(p.a.eGo, m, p.b);
		Send(p.b.eGo, m, p.a);
	}
	static void Send(GameObject g, string m, params object[] a)
	{
		if (g.eDead || !g.activeInHierarchy) return;
		foreach (var c in g.eComps.ToArray()) Call(c, m, a);
	}

	static bool Overlap(Collider2D a, Collider2D b)
	{
		if (a is BoxCollider2D) (a, b) = (b, a);
		Vector2 d = b.eC - a.eC;
		if (a is CircleCollider2D c)
		{
			if (b is CircleCollider2D e) return d.sqrMagnitude <= (c.eR + e.eR) * (c.eR + e.eR);
			if (!(b is BoxCollider2D x)) return false;
			float lx = Vector2.Dot(d, x.transform.right), ly = Vector2.Dot(d, x.transform.up);
			float dx = lx - Mathf.Clamp(lx, -x.eH.x, x.eH.x), dy = ly - Mathf.Clamp(ly, -x.eH.y, x.eH.y);
			return dx * dx + dy * dy <= c.eR * c.eR;
		}
		if (!(a is BoxCollider2D p && b is BoxCollider2D q)) return false;
		foreach (Vector2 n in new[] { p.transform.right, p.transform.up, q.transform.right, q.transform.up })
			if (Math.Abs(Vector2.Dot(d, n)) > Pr(p, n) + Pr(q, n)) return false;
		return true;
	}
	static float Pr(BoxCollider2D b, Vector2 n) => b.eH.x * Math.Abs(Vector2.Dot(b.transform.right, n)) + b.eH.y * Math.Abs(Vector2.Dot(b.transform.up, n));

	internal static Object Clone(Object o, Vector3? at = null, Quaternion? rot = null)
	{
		map.Clear();
		pairs.Clear();
		if (o is Material m) return new Material(m) { name = m.name + "(Clone)" };
		if (!(o is GameObject || o is Component))
		{
			var n = (Object)New(o.GetType());
			Copy(o, n, typeof(Object));
			n.name = o.name + "(Clone)";
			return n;
		}
		var g = (o as GameObject) ?? ((Component)o).eGo;
		Object r = null;
		Build(() =>
		{
			var c = Tree(g, null);
			c.name = g.name + "(Clone)";
			c.transform.eLp = at ?? g.transform.position;
			c.transform.eLr = rot ?? g.transform.rotation;
			foreach (var (s, d) in pairs) Copy(s, d, typeof(Component));
			r = (Object)map[o];
		});
		return r;
	}
	static readonly Dictionary<object, object> map = new(ReferenceEqualityComparer.Instance);
	static readonly List<(Component, Component)> pairs = new();
	static GameObject Tree(GameObject s, Transform p)
	{
		var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, eAct = s.eAct };
		Transform t = g.transform, st = s.transform;
		map[s] = g; map[st] = t;
		t.eP = p; p?.eKids.Add(t);
		t.eLp = st.eLp; t.eLr = st.eLr; t.eLs = st.eLs;
		foreach (var c in s.eComps)
			if (!(c is Transform))
			{
				var n = g.eAttach((Component)New(c.GetType()));
				map[c] = n;
				pairs.Add((c, n));
			}
		foreach (var k in st.eKids) Tree(k.gameObject, t);
		return g;
	}
	static object New(Type t) => t.GetConstructor(BF & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
	static readonly object Skip = new object();
	static void Copy(object s, object d, Type stop)
	{
		for (var t = s.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
			foreach (var f in t.GetFields(BF))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && t.Assembly != typeof(Object).Assembly) continue;
				var v = Map(f.GetValue(s));
				if (v != Skip) f.SetValue(d, v);
			}
	}
	static object Map(object v)
	{
		if (v == null || v is string || v.GetType().IsValueType) return v;
		if (map.TryGetValue(v, out var n)) return n;
		if (v is Object || v is IDictionary) return v is Object ? v : Skip;
		var t = v.GetType();
		if (v is Array a)
		{
			var b = Array.CreateInstance(t.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i)), i);
			return b;
		}
		if (v is IList l && t.IsGenericType)
		{
			var k = (IList)Activator.CreateInstance(t);
			foreach (var e in l) k.Add(Map(e));
			return k;
		}
		// Unlike Unity, which leaves fields of non-serializable classes out of a clone, this hands
		// the clone the same object.
		if (!t.IsDefined(typeof(SerializableAttribute)) && t.Assembly != typeof(Object).Assembly) return v;
		map[v] = n = New(t);
		Copy(v, n, typeof(object));
		return n;
	}
}
