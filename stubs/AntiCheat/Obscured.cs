// Stand-in for Anti-Cheat Toolkit's obscured types and ObscuredPrefs: plain values, no encoding (not the vendor's code).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		public int value;
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int(ObscuredInt o) { return o.value; }
	}

	public struct ObscuredLong
	{
		public long value;
		public static implicit operator ObscuredLong(long v) { return new ObscuredLong { value = v }; }
		public static implicit operator long(ObscuredLong o) { return o.value; }
	}

	public struct ObscuredBool
	{
		public bool value;
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool { value = v }; }
	}

	public static class ObscuredPrefs
	{
		public enum DeviceLockLevel { None, Strict }
		public static DeviceLockLevel lockToDevice;
		public static event Action onAlterationDetected;

		public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
		public static string GetString(string key) { return PlayerPrefs.GetString(key); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	}
}
