using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for tests: a fresh engine, profile and Game for each run.
static class TestHost
{
	public static void Fresh(bool clearProfile = true)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
		EngineHost.Reset();
		if (clearProfile)
			PlayerPrefs.DeleteAll();
		typeof(HG.Game).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		PlayerInfo.Player.saveLoaded = false;
	}
}
