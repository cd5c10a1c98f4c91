/*
 * Tests the achievement system in two ways. The first runs a whole Map scene built by Ui.Scene,
 * where one passed galaxy pays dust for a chain of levels and shows one pop-up per level, one at a
 * time and never during a fade. The second drives AchievementSystem directly with inline settings
 * and checks its level events, rewards and the counters kept on Player.
 */
using System.Collections.Generic;
using Achievements;
using Newtonsoft.Json;
using PlayerInfo;
using UnityEngine;

public class AchievementsTests
{
	[Fact]
	public void ReachedLevelsPayTheirDustAndPopUpOneAtATimeAfterTheFade()
	{
		TestHost.Fresh();
		var game = HG.Game.Instance;
		EngineHost.RegisterScene("Map", Ui.Scene);
		EngineHost.LoadScene("Map");
		AchievementsUIManager.Instance.Init();
		// Default settings: PassGalaxy's level 1 takes AchievementsAchievement through its three
		// levels; their dust takes DustEarned through its three: 7 levels, each paying its reward.
		game.Achievements.galaxyPassed();
		Assert.Equal(13, game.Player.DustAmount);
		Assert.Equal(1, game.Achievements.GetAchievmentByName("PassGalaxy").Level);
		AutoFade.LoadLevel("Map", 3, 1, Color.black);
		// The first pop-up exists before any frame runs, so it is taken here; the no-fade check in
		// the loop covers only the pop-ups that appear later.
		var shown = new List<AchievementViewController> { Object.FindObjectOfType<AchievementViewController>() };
		var rewards = new List<string> { Reward(shown[0]) };
		for (int frame = 0; frame < 1200; frame++)
		{
			EngineHost.Step();
			var views = Object.FindObjectsOfType<AchievementViewController>();
			Assert.True(views.Length <= 1);
			// A view not seen before is the next pop-up, and it must not appear while AutoFade is
			// still fading.
			if (views.Length == 1 && !shown.Contains(views[0]))
			{
				Assert.False(AutoFade.Fading);
				shown.Add(views[0]);
				rewards.Add(Reward(views[0]));
			}
		}
		Assert.Equal(new[] { "+1", "+2", "+3", "+1", "+2", "+3", "+1" }, rewards);
	}

	static string Reward(Component view) { return view.transform.Find("Info").GetComponent<UILabel>().text; }

	/// <summary>
	/// Newtonsoft accepts these single-quoted strings. The other two achievements need 9 and 99
	/// counts, more than the 2 and 12 this test reaches, so only PassGalaxy's rewards 5 and 7 are
	/// paid.
	/// </summary>
	const string Settings = "{'AchievementSettings':[{'Key':'PassGalaxy','Value':{'CountsToUnlockLevel':[1,3],'LevelRewardAmounts':[5,7]}},"
		+ "{'Key':'AchievementsAchievement','Value':{'CountsToUnlockLevel':[9],'LevelRewardAmounts':[1]}},{'Key':'DustEarned','Value':{'CountsToUnlockLevel':[99],'LevelRewardAmounts':[1]}}]}";

	[Fact]
	public void LevelsFollowTheCountsAndEachPaysItsOwnReward()
	{
		TestHost.Fresh();
		Player.saveLoaded = true;
		var player = new Player();
		var settings = JsonConvert.DeserializeObject<AchievmentsSettings>(Settings);
		var system = new AchievementSystem(player, settings);
		var reached = new List<int>();
		system.OnAchievmentLevelReached += a => reached.Add(a.Level);
		system.galaxyPassed();
		system.galaxyPassed();
		Assert.Equal(new[] { 1 }, reached);
		system.galaxyPassed();
		system.galaxyPassed();
		Assert.Equal(new[] { 1, 2 }, reached);
		Assert.Equal(5 + 7, player.DustAmount);
		Assert.Equal(4, player.achievmentsCounters["PassGalaxy"]);
		Assert.Equal(2, player.achievmentsCounters["AchievementsAchievement"]);
		Assert.Equal(12, player.achievmentsCounters["DustEarned"]);
		// A new system over the same player reads level 2 back from the counters, and the next
		// line shows that building it paid no dust a second time.
		Assert.Equal(2, new AchievementSystem(player, settings).GetAchievmentByName("PassGalaxy").Level);
		Assert.Equal(12, player.DustAmount);
	}
}
