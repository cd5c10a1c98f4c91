using System;
using System.Linq;
using GameAnalyticsSDK;
using HG;
using UnityEngine;
using Object = UnityEngine.Object;

// The host's part (what Unity would do): registers the scenes and prefabs, loads them, steps frames, puts a finger
// on the screen and prints what the game's code computed.
static class Program
{
	static void Say(string line) => Console.WriteLine("== " + line);

	static int Main()
	{
		PlayerPrefs.DeleteAll();
		PreloaderScene.Register();
		EngineHost.LoadScene("Preloader");
		EngineHost.Run(1);
		Say($"Preloader: stopped at the BJManager check (this build is not genuine); the label shows \"{PreloaderScene.Label.text}\", the consent dialog is {(PreloaderScene.Dialog.activeSelf ? "shown" : "not shown")}, the scene is still \"{Application.loadedLevelName}\"");

		// Behind the check: the host itself loads the title map, then the level its first node starts.
		var player = Game.Instance.Player;
		Game.Instance.Achievements.OnAchievmentLevelReached += a => Say($"achievement reached: {a.Name}, level {a.Level}");
		LevelMenu.Levels = ScriptableObject.CreateInstance<LevelsInfo>();
		var data = new LevelData { sceneName = "level_0", canBeSkipped = true };
		data.stars.AddRange(new[] { 1, 2, 3 });
		LevelMenu.Levels.levels.Add(data);
		LevelScene.GameOver = LevelMenu.Build;
		LevelScene.Register("level_0", () =>
		{
			LevelScene.Planet(new Vector2(0, 2), 1);
			LevelScene.Planet(new Vector2(0, -2), 2);
			LevelScene.Swarm(LevelScene.Heart(new Vector2(-4, 0)), new[] { new Vector2(1.5f, 0.3f), new Vector2(2, -0.3f) });
		});
		TitleScene.Register(3);
		EngineHost.LoadScene("TitleScreen");
		EngineHost.Run(1);
		Say("title map: " + string.Join(", ", TitleScene.Nodes.Select(n => $"{n.scene} {(n.isCompleted ? "completed" : "not completed")}")) + $"; galaxy_2 {(TitleScene.Container.activeInHierarchy ? "locked" : "open")}");

		TitleScene.Nodes[0].SendMessage("OnClick");
		EngineHost.RunUntil(() => Application.loadedLevelName == "level_0", 3);
		EngineHost.Run(1);
		Say($"node level_0 clicked: scene \"{Application.loadedLevelName}\" of \"{Game.Instance.CurrentMapLevelInfo.galaxyName}\" loaded through AutoFade");
		int enemies = Object.FindObjectsOfType<EnemyController>().Length, dust = player.DustAmount;
		LevelScene.Drag(new Vector2(0, 2), new Vector2(0, -2));
		EngineHost.Step(6);
		var level = Game.Instance.LevelManager;
		Say($"a finger drew a link from planet 1 to planet 2 across the swarm's path: {level.LineChains.Count()} link placed, energy used {level.energyUsed}");
		var manager = Game.Instance.getManager();
		EngineHost.RunUntil(() => manager.getCurrentLevelState() == LevelState.Ended, 30);
		bool won = LevelMenu.Menu.GetCurrentMenuType() == MenuType.Victory;
		Say($"level {(won ? "won" : "not won")} after {level.LevelTime:0.00} s of level time: enemies destroyed {enemies - Object.FindObjectsOfType<EnemyController>().Length} of {enemies}, energy used {level.energyUsed}, stars {LevelMenu.Menu.EnergyProgressController.starsToShow()} (energy limits {string.Join("/", data.stars)})");
		EngineHost.Run(2);
		foreach (var e in GameAnalytics.Events.Where(e => e.StartsWith("Source:dust")))
			Say("dust credited: " + e);
		var result = player.UnshownLevelInfo;
		Say($"dust {dust} -> {player.DustAmount}; result saved for the map: {result?.levelName} with {result?.starsCount} stars, energy {result?.energyUsed}");

		LevelMenu.Menu.goToTitle();
		EngineHost.RunUntil(() => Application.loadedLevelName == "TitleScreen", 3);
		EngineHost.Run(2);
		Say("back on the map: " + string.Join(", ", TitleScene.Nodes.Select(n => $"{n.scene} {(n.isCompleted ? "completed, " + player.getInfoByName(n.scene).StarsCount + " stars" : n.checkActiveIncomplete() ? "open" : "closed")}")) + $"; result left to show: {(player.UnshownLevelInfo == null ? "none" : player.UnshownLevelInfo.levelName)}");
		return won ? 0 : 1;
	}
}
