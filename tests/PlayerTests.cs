/*
 * Checks the player profile's persistence, its dust bookkeeping and its per-level star statistics,
 * using both the shared player and new Player instances. Profile changes are made on the live
 * player and then compared with a separate Player.load() result, with no explicit save call in
 * between. The dust and statistics tests read GameAnalytics.Events and CloudSaveManager.LastSave,
 * which they clear or inspect after TestHost.Fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using PlayerInfo;

public class PlayerTests
{
	[Fact]
	public void ProfileSurvivesALoadAndClearPlayerStartsAfresh()
	{
		TestHost.Fresh();
		// The offset is pinned to zero so the video cooldown is judged from the current time, and
		// it is set back to zero before the test ends.
		UnbiasedTime.Instance.offset = TimeSpan.Zero;
		var player = HG.Game.Instance.Player;
		string id = player.installID;
		player.AvailableMusic = new List<string> { "theme_2" };
		player.ShowedKeysTutorial = true;
		player.OnFirstVideoWatched();
		player.updateLevelInfo(new EndLevelInfo("level_1", "g", 30, 1, false, true));
		player.getInfoByName("level_2");
		int keys = player.KeysAmount;
		player.SpendKeys(1);
		player.setCompletedReason("level_1", DustReason.Perfect);
		player.SetGalaxyUnlocked(2);
		player.unlockLevelsCheat();
		player.setRewindSpeed(3);
		// Player.load() returns the profile as stored, and the live player is kept for comparison.
		Player loaded = Player.load();
		Assert.Equal(id, loaded.installID);
		Assert.Equal("theme_2", loaded.AvailableMusic.Single());
		Assert.True(loaded.ShowedKeysTutorial);
		Assert.Equal(2, loaded.getPerfectCount());
		Assert.True(loaded.getInfoByName("level_2").isCompleted());
		Assert.Equal((keys - 1, player.NewKeyTimestamp, 999), (loaded.KeysAmount, loaded.NewKeyTimestamp, loaded.getInfoByName("level_1").EnergyUsedMin));
		Assert.True(loaded.isReasonCompleted("level_1", DustReason.Perfect) && loaded.IsGalaxyUnlocked(2) && !loaded.IsGalaxyUnlocked(3));
		Assert.True(loaded.isVideoMultiplierOnCooldown());
		Assert.Equal(3, loaded.getRewindSpeed());
		// Moving time one second past videoFirstDelaySeconds ends the cooldown that
		// OnFirstVideoWatched started.
		UnbiasedTime.Instance.offset = TimeSpan.FromSeconds(HG.Game.Balance.videoFirstDelaySeconds + 1);
		Assert.False(loaded.isVideoMultiplierOnCooldown());
		UnbiasedTime.Instance.offset = TimeSpan.Zero;
		// clearPlayer returns stars, keys and the tutorial flag to their starting values but keeps
		// installID.
		player.clearPlayer();
		Player fresh = Player.load();
		Assert.Equal(0, fresh.getStarsCount());
		Assert.Equal(HG.Game.Balance.keysStartingAmount, fresh.KeysAmount);
		Assert.False(fresh.ShowedKeysTutorial);
		Assert.Equal(id, fresh.installID);
	}

	[Fact]
	public void DustChangesAreSavedThenRaiseTheirEvents()
	{
		TestHost.Fresh();
		GameAnalytics.Events.Clear();
		Player.saveLoaded = true;
		var player = new Player();
		var seen = new List<string>();
		// The handler marks an amount as saved when the last cloud save already holds the new
		// DustAmount, which proves the save happens before onDustChanged fires.
		player.onDustChanged += d => seen.Add(d + (CloudSaveManager.LastSave.Contains("\"DustAmount\":" + player.DustAmount) ? " saved" : ""));
		player.onDustChangedAnytime += d => seen.Add("anytime " + d);
		player.addDust(30, "test");
		// Passing false skips onDustChanged but still raises onDustChangedAnytime and an analytics
		// event.
		player.addDust(5, "quiet", false);
		player.subtractDust(10, "keys");
		Assert.Equal(new[] { "30 saved", "anytime 30", "anytime 5", "-10 saved", "anytime -10" }, seen);
		Assert.Equal(new[] { "Source:dust:30:test:dust30", "Source:dust:5:quiet:dust5", "Sink:dust:10:keys:dust10" }, GameAnalytics.Events);
		// The stored balance is 30 + 5 − 10 = 25.
		Assert.Equal(25, Player.load().DustAmount);
	}

	[Fact]
	public void EveryStarTierAboveTheBestCountsTheTryAndTheReachedTiersAreReported()
	{
		TestHost.Fresh();
		var player = HG.Game.Instance.Player;
		GameAnalytics.Events.Clear();
		// Only the last call passes true as the fourth argument, and only its report is filed
		// under withSolution, with its count starting at 1.
		player.updateStatisticWithInfo(new EndLevelInfo("level_1", "g", 20, 0, false, false));
		// Reaching two stars reports tiers 0, 1 and 2, each with a count of 2 tries.
		player.updateStatisticWithInfo(new EndLevelInfo("level_1", "g", 15, 2, false, true));
		// A repeat of two stars adds no tries line.
		player.updateStatisticWithInfo(new EndLevelInfo("level_1", "g", 12, 2, false, false));
		player.updateStatisticWithInfo(new EndLevelInfo("level_1", "g", 10, 3, true, true));
		Assert.Equal(new[] { "withOUTSolution:tries:stars0:g:level_1 = 1", "withOUTSolution:tries:stars0:g:level_1 = 2",
			"withOUTSolution:tries:stars1:g:level_1 = 2", "withOUTSolution:tries:stars2:g:level_1 = 2", "withSolution:tries:stars3:g:level_1 = 1" },
			GameAnalytics.Events.Where(e => e.Contains("tries")));
	}

	[Fact]
	public void TheBestStarTierSurvivesARestart()
	{
		TestHost.Fresh();
		HG.Game.Instance.Player.updateStatisticWithInfo(new EndLevelInfo("level_1", "g", 10, 3, false, true));
		TestHost.Fresh(false);
		GameAnalytics.Events.Clear();
		// After the restart, the same three-star result adds no tries report, so the best tier was
		// kept.
		HG.Game.Instance.Player.updateStatisticWithInfo(new EndLevelInfo("level_1", "g", 10, 3, false, true));
		Assert.DoesNotContain(GameAnalytics.Events, e => e.Contains("tries"));
		// The serialized level info must also not contain the key nNo set to 2.
		Assert.DoesNotContain("\"nNo\":2", Newtonsoft.Json.JsonConvert.SerializeObject(HG.Game.Instance.Player.getInfoByName("level_1")));
	}
}
