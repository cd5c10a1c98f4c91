// Stand-in for Unity's engine API: static services (not Unity's code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class Time
{
	internal static double t, ut, lvl;
	public static float timeScale { get; set; } = 1;
	public static float unscaledDeltaTime => 0.02f;
	/// <summary>
	/// Every frame is a fixed 0.02 seconds here, scaled by timeScale; Unity measures the real
	/// length of the last frame.
	/// </summary>
	public static float deltaTime => 0.02f * timeScale;
	public static float time => (float)t;
	public static float timeSinceLevelLoad => (float)(t - lvl);
	internal static int frameCount;
}

public static class Debug
{
	static void W(string p, object m)
	{
		EngineHost.Log.Add(m?.ToString());
		Console.WriteLine(p + m);
	}
	public static void Log(object message) => W("", message);
	public static void LogWarning(object message) => W("Warning: ", message);
	public static void LogError(object message) => W("Error: ", message);
}

public static class Application
{
	public static string loadedLevelName { get; internal set; } = "";
	public static bool isEditor { get; set; }
	public static bool genuine => false;
	public static int targetFrameRate { get; set; } = -1;
	public static string persistentDataPath
	{
		get
		{
			// Read from GAME_DATA_PATH, or else from a folder under the system temp path, unlike
			// Unity's fixed per-platform location.
			var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
			return Directory.CreateDirectory(string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "game-standin") : p).FullName;
		}
	}
	public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); EngineHost.OpenedUrls.Add(url); }
	/// <summary>
	/// Only logs here; Unity ends the running player.
	/// </summary>
	public static void Quit() => Debug.Log("Application.Quit");
	public static void LoadLevel(string name) => EngineHost.loadReq = name;
	public static AsyncOperation LoadLevelAsync(string levelName)
	{
		var a = new AsyncOperation { scene = levelName };
		EngineHost.ops.Add(a);
		return a;
	}
}

public static class QualitySettings { public static int vSyncCount { get; set; } }

public static class Screen
{
	public static int width { get; internal set; } = 1280;
	public static int height { get; internal set; } = 720;
}

public static class PlayerPrefs
{
	static Dictionary<string, string> d;
	static string file;
	static Dictionary<string, string> D
	{
		get
		{
			var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			if (f != file) { file = f; d = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new(); }
			return d;
		}
	}
	/// <summary>
	/// Every set rewrites the whole file at once, where Unity writes PlayerPrefs to disk on Save or
	/// on quit.
	/// </summary>
	static void S(string k, string v) { D[k] = v; Save(); }
	static readonly CultureInfo I = CultureInfo.InvariantCulture;
	public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var s) && int.TryParse(s, NumberStyles.Integer, I, out var v) ? v : defaultValue;
	public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var s) ? s : defaultValue;
	public static void SetInt(string key, int value) => S(key, value.ToString(I));
	public static void SetString(string key, string value) => S(key, value);
	public static bool HasKey(string key) => D.ContainsKey(key);
	public static void DeleteAll() { D.Clear(); Save(); }
	public static void Save() { var d = D; File.WriteAllText(file, JsonSerializer.Serialize(d)); }
}

public static class Resources
{
	public static T Load<T>(string path) where T : Object => Load(path) as T;
	public static Object Load(string path)
	{
		if (EngineHost.assets.TryGetValue(path, out var o)) return o;
		foreach (var e in new[] { ".json", ".txt" })
		{
			var f = Path.Combine(AppContext.BaseDirectory, "Resources", path + e);
			if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
		}
		return null;
	}
}

public enum KeyCode { Escape = 27 }

public enum TouchPhase { Began, Moved, Stationary, Ended }

public struct Touch
{
	public int fingerId;
	public Vector2 position;
	public TouchPhase phase;
}

public static class Input
{
	internal static bool begin, end, on;
	internal static KeyCode? keyReq, key;
	public static bool GetKeyDown(KeyCode k) => key == k;
	internal static Vector2 pos, prev;
	static Touch[] ts = new Touch[0];
	internal static void Reset() { begin = end = on = false; pos = prev = Vector2.zero; ts = new Touch[0]; key = keyReq = null; }
	internal static void Tick()
	{
		key = keyReq; keyReq = null;
		TouchPhase? ph = null;
		if (on) { ph = end ? TouchPhase.Ended : pos != prev ? TouchPhase.Moved : TouchPhase.Stationary; if (end) on = end = false; }
		else if (begin) { ph = TouchPhase.Began; on = true; begin = false; prev = pos; }
		else end = false;
		ts = ph is TouchPhase p ? new[] { new Touch { phase = p, position = pos } } : new Touch[0];
		prev = pos;
	}
	public static Touch[] touches => ts;
	static bool Ph(int b, Func<TouchPhase, bool> f) => b == 0 && ts.Length > 0 && f(ts[0].phase);
	public static bool GetMouseButtonDown(int button) => Ph(button, p => p == TouchPhase.Began);
}
