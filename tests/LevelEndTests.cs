/*
 * Plays small levels built in code through the end of the level: the victory and game over menus,
 * stars, dust rewards and stored statistics, hints drawn from a level's solution, recording of the
 * links that won, and the players that replay solutions. Each test registers level data in a fresh
 * LevelsInfo asset, registers a scene builder with LevelScene, loads it through EngineHost and
 * steps frames until the level ends. The constructor also installs Build as LevelScene's game over
 * hook, and Dispose removes it, so the hook lives only for the lifetime of one test instance.
 * Private menu fields are read by name through Get.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using HG;
using Line;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;
using static LevelMenu;

// The end of a level, solution hints, their recording and playing all solutions.
public class LevelEndTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts with an empty level list and
	/// the hook in place.
	/// </summary>
	public LevelEndTests()
	{
		Levels = ScriptableObject.CreateInstance<LevelsInfo>();
		LevelScene.GameOver = Build;
	}
	public void Dispose() { LevelScene.GameOver = null; }

	static GameManager Manager => Game.Instance.getManager();
	/// <summary>
	/// The star thresholds 3, 2, 1 are energy limits: a level earns one star for each limit the
	/// used energy stays within (see Stars_CountTheThresholdsTheEnergyStaysWithin). canBeSkipped
	/// defaults to true here; only "Fixed" below turns it off.
	/// </summary>
	static LevelData Data(string scene, string solution = "")
	{
		var d = new LevelData { sceneName = scene, canBeSkipped = true, solution = solution };
		d.stars.AddRange(new[] { 3, 2, 1 });
		Levels.levels.Add(d);
		return d;
	}
	// Planets 1 (0,2) and 2 (0,-2), a heart at (-4,0) and a swarm at the given points.
	static void Register(string scene, Action more, params Vector2[] enemies)
	{
		// The builder runs on each load, so planet ids 1 and 2 are the same in every scene. The
		// heart is made before the swarm because the swarm is handed the heart.
		LevelScene.Register(scene, () =>
		{
			LevelScene.Planet(new Vector2(0, 2), 1);
			LevelScene.Planet(new Vector2(0, -2), 2);
			var heart = LevelScene.Heart(new Vector2(-4, 0));
			if (enemies.Length > 0) LevelScene.Swarm(heart, enemies);
			more?.Invoke();
		});
	}
	/// <summary>
	/// Two enemies east of the planets; a link from (0,2) to (0,-2) stands between them and the
	/// heart at (-4,0).
	/// </summary>
	static readonly Vector2[] right = { new Vector2(1.5f, 0.3f), new Vector2(2, -0.3f) };
	static void Load(string scene)
	{
		// ??= keeps the first map entry, so a test that loads several scenes keeps galaxy "G" and
		// the first scene's name in it.
		Game.Instance.CurrentMapLevelInfo ??= new MapLevelInfo { galaxyName = "G", sceneName = scene };
		EngineHost.LoadScene(scene);
	}
	static bool Ended() => EngineHost.RunUntil(() => Manager.getCurrentLevelState() == LevelState.Ended, 20);
	// Links planets 1 and 2 across the swarm's way and plays until the level ends.
	static void Win()
	{
		// Two frames let the scene start before the drag.
		EngineHost.Step(2);
		LevelScene.Drag(new Vector2(0, 2), new Vector2(0, -2));
		Assert.True(Ended());
	}

	// How many times each reward's dust was credited (perfect, special, locked).
	static int[] Credited() => Array.ConvertAll(new[] { "perfectLevel", "specialLevel", "lockedLevel" }, r => EngineHost.Log.FindAll(l => l.Contains(":" + r + ":")).Count);

	[Fact]
	public void Victory_StarsRewardsOncePerReasonRecordAndResult()
	{
		TestHost.Fresh();
		// Locked, perfect and special rewards all apply to this level, one credit each.
		Data("Gate_sun").isLocked = true;
		Register("Gate_sun", null, right);
		Load("Gate_sun");
		Win();
		var player = Game.Instance.Player;
		Assert.Equal(MenuType.Victory, Menu.GetCurrentMenuType());
		Assert.True(Get<GameObject>(Menu, "perfectSprite").activeSelf);
		Assert.All(Get<List<GameObject>>(Menu, "stars"), s => Assert.True(s.activeSelf));
		Assert.True(Get<UILabel>(Menu, "energyNewRecordLabel").gameObject.activeSelf);
		Assert.Equal(new[] { 1, 1, 1 }, Credited());
		var rewards = Get<RewardsViewController>(Menu, "rewardsViewController");
		var grid = Get<UIGrid>(rewards, "grid");
		// The five reward cards scroll by themselves: card 1 is centred after 1.5 s and the last
		// card after 10 s more.
		Assert.Equal(5, grid.GetChildList().Count);
		EngineHost.Run(1.5f);
		Assert.Equal(grid.GetChild(1), rewards.GetComponent<UICenterOnChild>().centeredObject);
		EngineHost.Run(10);
		Assert.Equal(grid.GetChild(4), rewards.GetComponent<UICenterOnChild>().centeredObject);
		Assert.Equal("Gate_sun", player.UnshownLevelInfo.levelName);
		Assert.Equal(3, player.UnshownLevelInfo.starsCount);
		Assert.Equal(1, player.achievmentsCounters["PerfectLevels"]);
		// The statistic's level figures are private, so they are read by field name.
		var figures = Get<object>(Manager.Statistic, "levelInfo");
		Assert.True(Get<bool>(figures, "win"));
		Assert.Equal(3, Get<int>(figures, "stars"));
		// A second win of the same level credits nothing new, leaves the achievement counter at 1
		// and shows one reward card.
		Manager.realRestartLevel();
		EngineHost.Step();
		Win();
		Assert.Equal(new[] { 1, 1, 1 }, Credited());
		Assert.Equal(1, player.achievmentsCounters["PerfectLevels"]);
		Assert.Single(Get<UIGrid>(Get<RewardsViewController>(Menu, "rewardsViewController"), "grid").GetChildList());
	}

	[Fact]
	public void Statistics_EachFinishedLevelAppendsItsFiguresAsALineOfJson()
	{
		TestHost.Fresh();
		string file = System.IO.Path.Combine(Application.persistentDataPath, "LinkerStatistic", "levels.txt");
		// The file is appended to, so lines left from an earlier run are deleted first.
		if (System.IO.File.Exists(file)) System.IO.File.Delete(file);
		// goToTitle loads TitleScreen, which therefore needs a registered builder.
		EngineHost.RegisterScene("TitleScreen", () => { });
		foreach (var scene in new[] { "First", "Second" })
		{
			Data(scene);
			Register(scene, null, right);
			Load(scene);
			Win();
			Menu.goToTitle();
			EngineHost.Run(1);
		}
		var lines = System.IO.File.ReadAllLines(file);
		// One JSON object per line, in the order the levels were finished.
		Assert.Equal(new[] { "First", "Second" }, Array.ConvertAll(lines, l => (string)Newtonsoft.Json.Linq.JObject.Parse(l)["levelName"]));
		Assert.All(lines, l => Assert.Contains("\"stars\":3,\"win\":true", l));
	}

	[Fact]
	public void Stars_CountTheThresholdsTheEnergyStaysWithin()
	{
		TestHost.Fresh();
		Data("Stars");
		Register("Stars", null);
		Load("Stars");
		EngineHost.Step();
		foreach (var (used, stars) in new[] { (1, 3), (2, 2), (3, 1), (4, 0) })
		{
			Game.Instance.LevelManager.energyUsed = used;
			Assert.Equal(stars, Menu.EnergyProgressController.starsToShow());
		}
	}

	[Theory]
	[InlineData(0, true, false, "")]
	[InlineData(4, true, false, "glow")]
	[InlineData(9, true, false, "hand")]
	[InlineData(9, false, false, "glow")]
	[InlineData(4, true, true, "")]
	public void Defeat_StoresStatisticsAndFollowsTheFailStreak(int failed, bool needTutorial, bool hints, string shown)
	{
		TestHost.Fresh();
		Data("Lost");
		// Five enemies at x = -3, next to the heart at -4 and with no link in their way, so the
		// level is lost without any input.
		Register("Lost", null, new Vector2(-3, 0.4f), new Vector2(-3, 0.2f), new Vector2(-3, 0), new Vector2(-3, -0.2f), new Vector2(-3, -0.4f));
		Game.Instance.failedInARow = failed;
		Game.Instance.Player.NeedSolutionTutorial = needTutorial;
		Game.Instance.HintsShown = hints;
		Load("Lost");
		Assert.True(Ended());
		Assert.Equal(MenuType.GameOver, Menu.GetCurrentMenuType());
		// The per-level statistic counts a loss under nWith when hints were shown and under nNo
		// otherwise.
		Assert.Contains(hints ? "\"nWith\":1" : "\"nNo\":1", JsonConvert.SerializeObject(Game.Instance.Player.getInfoByName("Lost")));
		var tutorial = Get<OnMultipleFailSolutionTutorial>(Menu, "solutionTutorial");
		Assert.Equal(shown != "", Get<GameObject>(Get<ShowSolutionViewController>(tutorial, "solutionViewController"), "glow").activeSelf);
		Assert.Equal(shown == "hand", Get<TutorialHandController>(tutorial, "hand").gameObject.activeSelf);
		// Cases: a streak of 0 shows nothing; 4 earlier fails light the glow on the solution
		// button; 9 with the tutorial still needed show the hand, reset the streak to 0 and clear
		// NeedSolutionTutorial; 9 without it only glow; with hints shown nothing is lit. Otherwise
		// the streak grows by one.
		Assert.Equal(shown == "hand" ? 0 : failed + 1, Game.Instance.failedInARow);
		Assert.Equal(needTutorial && shown != "hand", Game.Instance.Player.NeedSolutionTutorial);
	}

	[Fact]
	public void PauseResumeRestartAndLeave()
	{
		TestHost.Fresh();
		Data("Gate");
		Register("Gate", null, right);
		EngineHost.RegisterScene("TitleScreen", () => { });
		Load("Gate");
		EngineHost.Step(2);
		LevelScene.Drag(new Vector2(0, 2), new Vector2(0, -2));
		// Eight frames give the link time to be placed before the pause.
		EngineHost.Step(8);
		Manager.pauseGame();
		Assert.Equal(MenuType.Pause, Menu.GetCurrentMenuType());
		Assert.True(Get<GameObject>(Menu, "pauseSprite").activeSelf);
		Menu.resumeGame();
		Assert.False(Menu.isDisplaying());
		Assert.Equal(LevelState.Playing, Manager.getCurrentLevelState());
		Manager.pauseGame();
		Menu.restartGame();
		Assert.False(Menu.isDisplaying());
		Assert.True(EngineHost.RunUntil(() => Manager.getCurrentLevelState() == LevelState.Playing, 10));
		// A restart spends the rewind and starts the level with no energy used.
		Assert.Equal(0, Game.Instance.LevelManager.energyUsed);
		var old = Manager;
		Menu.restartWithHints();
		EngineHost.Step();
		Assert.True(Game.Instance.HintsShown);
		// Restarting with hints builds a new GameManager rather than rewinding the old one.
		Assert.NotEqual(old, Manager);
		Menu.goToNextLevel();
		EngineHost.Run(1);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		// Leaving for the next level loads the title screen and turns hints off again.
		Assert.False(Game.Instance.HintsShown);
	}

	[Fact]
	public void StoryLevel_ShowsItsStoryFirstAndTheVictoryAfterTheTaps()
	{
		TestHost.Fresh();
		Data("Story").storyTag = "text_4_03";
		Register("Story", null, right);
		Load("Story");
		var gold = Object.FindObjectOfType<HeartController>().goldBorder;
		// The heart's gold border gets a disabled alpha tween so the shine can be followed through
		// tweenFactor.
		gold.SetActive(true);
		var shine = gold.AddComponent<TweenAlpha>();
		shine.enabled = false;
		Win();
		EngineHost.Run(1.2f);
		Assert.True(Game.Instance.storyShown);
		Assert.Equal(1, shine.tweenFactor);
		Assert.False(Get<GameObject>(Menu, "victoryButtons").activeSelf);
		// The story has two pages; the victory buttons and the fireworks come only after the
		// second tap.
		Menu.hideStory();
		Assert.Equal("Break the links to let them through.", Get<UILabel>(Menu, "storyLabel").text);
		Assert.False(Get<GameObject>(Menu, "victoryButtons").activeSelf);
		Menu.hideStory();
		Assert.True(Get<GameObject>(Menu, "victoryButtons").activeSelf);
		Assert.True(Menu.fireworksObject.activeSelf);
		EngineHost.Run(1.5f);
		// The shine has faded back to 0 1.5 s after the last tap.
		Assert.Equal(0, shine.tweenFactor);
		Menu.goToTitle();
		// storyShown lasts only until the title is reached.
		Assert.False(Game.Instance.storyShown);
	}

	[Fact]
	public void LevelStartTutorial_ShowsItsCaptionAndHidesItOnATap()
	{
		TestHost.Fresh();
		Data("Tutorial");
		UILabel caption = null;
		Register("Tutorial", () =>
		{
			caption = new GameObject("caption").AddComponent<UILabel>();
			var fade = caption.gameObject.AddComponent<TweenAlpha>();
			// The caption starts invisible, and its tweens are added disabled; after 3 s it holds
			// the tutorial text at full alpha.
			fade.from = caption.alpha = 0;
			fade.enabled = false;
			caption.gameObject.AddComponent<TypewriterEffect>().enabled = false;
			EngineHost.Set(new GameObject("tutorial").AddComponent<DestroyConnectionsLevelController>(), "storyLabel", caption);
		});
		Load("Tutorial");
		EngineHost.Run(3);
		Assert.Equal("Break the links to let them through.", caption.text);
		Assert.Equal(1, caption.alpha);
		// A tap anywhere on screen, away from the planets, hides the caption within 1.5 s.
		EngineHost.TouchDown(new Vector2(10, 10));
		EngineHost.Step();
		EngineHost.TouchUp();
		EngineHost.Run(1.5f);
		Assert.Equal(0, caption.alpha);
	}

	[Fact]
	public void PauseStar_PlaysAndAsksForItsRewardOnce()
	{
		TestHost.Fresh();
		PauseStarController star = null;
		EngineHost.Build(() =>
		{
			var pause = new GameObject("pause");
			star = new GameObject("star").AddComponent<PauseStarController>();
			star.transform.SetParent(pause.transform);
			star.gameObject.AddComponent<TweenScale>().enabled = false;
			EngineHost.Set(star, "firstAnimation", star.gameObject.AddComponent<DG.Tweening.DOTweenAnimation>());
			new GameObject("reward").AddComponent<StarDustRewardController>().transform.SetParent(pause.transform);
		});
		star.playAnim();
		// Called twice, the reward is still asked for only once.
		star.playAnim();
		Assert.True(star.GetComponent<DG.Tweening.DOTweenAnimation>().isPlaying);
		Assert.Single(EngineHost.Log, l => l.Contains("dust:1:pauseStar"));
	}

	// A hint player over the level's data, with its line prefab and the level's background.
	static void Hints()
	{
		// Built with the name background_level1.
		new GameObject("background_level1").AddComponent<SpriteRenderer>();
		var line = EngineHost.RegisterPrefab("Hint", () =>
		{
			var w = new GameObject("hint").AddComponent<WorldTrackingLine>();
			EngineHost.Set(w, "lineMaterial", new Material { mainTexture = new Texture() });
			EngineHost.Set(w, "color", Color.white);
			return w.gameObject;
		});
		var h = new GameObject("hints").AddComponent<HintPlayer>();
		// The private fields are set by name; readyToDrawColor is green.
		foreach (var (f, v) in new (string, object)[] { ("linePrefab", line), ("levelData", Levels), ("readyToDrawColor", Color.green),
			("alphaCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1))), ("dustBgMaterial", new Material()), ("solutionInProgress", new GameObject("inProgress")) })
			EngineHost.Set(h, f, v);
	}
	static WorldTrackingLine Hint() => Object.FindObjectOfType<WorldTrackingLine>();
	/// <summary>
	/// Reads the Vectrosity line behind the hint, which BasicLineController keeps in a non-public
	/// property.
	/// </summary>
	static Color HintColor() => ((Vectrosity.VectorLine)typeof(BasicLineController).GetProperty("line", F).GetValue(Hint())).color;
	/// <summary>
	/// Steps frames until the level clock passes levelTime, failing after a limit of 10.
	/// </summary>
	static void Until(float levelTime) => Assert.True(EngineHost.RunUntil(() => Game.Instance.LevelManager.LevelTime > levelTime, 10));

	[Fact]
	public void Hints_AppearFadeInRecolourAndGo_RewindingTurnsThemOff()
	{
		TestHost.Fresh();
		// One chain from planet 1 to planet 2, to be drawn at 4 s and removed at 6 s.
		Data("Hinted", "[{\"creationTime\":4,\"destructionTime\":6,\"worldsIds\":[1,2]}]");
		Register("Hinted", Hints);
		Game.Instance.HintsShown = true;
		Load("Hinted");
		Until(0.9f);
		Assert.Null(Hint());
		// Worked timing: the hint appears between 0.9 and 1.2 s, about 3 s ahead of creationTime,
		// and fades in from a low alpha.
		Until(1.2f);
		Assert.InRange(HintColor().a, 0.01f, 0.2f);
		Until(3.7f);
		Assert.Equal(1, HintColor().r);
		Until(3.8f);
		// Between 3.7 and 3.8 s it turns to readyToDrawColor (green, red 0) at nearly full alpha,
		// just before the link is due at 4 s.
		Assert.Equal(0, HintColor().r);
		Assert.InRange(HintColor().a, 0.9f, 1);
		Until(6.05f);
		// Gone by 6.05 s, after destructionTime 6.
		Assert.Null(Hint());
		Manager.restartLevel();
		// A restart rewinds the level; once it plays again, no hint is drawn up to 5 s.
		Assert.True(EngineHost.RunUntil(() => Hint() != null || Manager.getCurrentLevelState() == LevelState.Playing, 10));
		Until(5);
		Assert.Null(Hint());
	}

	[Fact]
	public void Recording_StoresTheWonChainsAsJsonThatHintsReadBack()
	{
		TestHost.Fresh();
		Data("Recorded");
		LineCreationInfoHolder holder = null;
		Register("Recorded", () => EngineHost.Set(holder = new GameObject("rec").AddComponent<LineCreationInfoHolder>(), "saveSolution", true), right);
		Load("Recorded");
		Win();
		// The chain is made after 2 frames and destroyed at the end of the winning run, so
		// destructionTime equals the final level time.
		var chain = Assert.Single(JsonConvert.DeserializeObject<List<ChainCreationInfo>>(holder.SerializedSolution));
		Assert.Equal(new[] { 1, 2 }, chain.worldsIds);
		Assert.InRange(chain.creationTime, 0.1f, 0.5f);
		Assert.Equal(Game.Instance.LevelManager.LevelTime, chain.destructionTime);
		// The recorded JSON is fed back as a level's solution, and the hint player reads it back
		// as a hint between the same planets 1 and 2.
		Data("Replayed", holder.SerializedSolution);
		Register("Replayed", Hints);
		Game.Instance.HintsShown = true;
		Load("Replayed");
		EngineHost.Step(3);
		Assert.Equal(1, Hint().FirstWorld.WorldIdOnLevel);
		Assert.Equal(2, Hint().SecondWorld.WorldIdOnLevel);
	}

	// A link of an abandoned attempt (placed, then broken by a crossing one), or of an earlier win, is not recorded after a restart.
	[Fact]
	public void Recording_KeepsOnlyTheChainsOfTheRunThatWon()
	{
		TestHost.Fresh();
		Data("Retried");
		LineCreationInfoHolder holder = null;
		Register("Retried", () =>
		{
			// Planets 3 and 4 lie on a diagonal that crosses the 1–2 link.
			LevelScene.Planet(new Vector2(-1, 1), 3);
			LevelScene.Planet(new Vector2(1, -1), 4);
			EngineHost.Set(holder = new GameObject("rec").AddComponent<LineCreationInfoHolder>(), "saveSolution", true);
		}, right);
		Load("Retried");
		EngineHost.Step(2);
		LevelScene.Drag(new Vector2(0, 2), new Vector2(0, -2));
		EngineHost.Step(6);
		// The crossing link 3–4 breaks link 1–2, so only the 3–4 chain is left.
		LevelScene.Drag(new Vector2(-1, 1), new Vector2(1, -1));
		EngineHost.Step(6);
		Assert.Equal(new[] { 3, 4 }, Assert.Single(Game.Instance.LevelManager.LineChains).MyInfo.worldsIds);
		Manager.restartLevel();
		Assert.True(EngineHost.RunUntil(() => Manager.getCurrentLevelState() == LevelState.Playing, 10));
		Win();
		// After a restart from the victory menu and a second win, the solution holds the single
		// 1–2 chain of the last run.
		Menu.restartGame();
		Assert.True(EngineHost.RunUntil(() => Manager.getCurrentLevelState() == LevelState.Playing, 10));
		Win();
		Assert.Equal(new[] { 1, 2 }, Assert.Single(JsonConvert.DeserializeObject<List<ChainCreationInfo>>(holder.SerializedSolution)).worldsIds);
	}

	// A solution chain through three planets: without both its links the swarm kills the heart.
	[Fact]
	public void SolutionPlayer_DrawsTheLinksOfAThreePlanetChainAndWins()
	{
		TestHost.Fresh();
		// Planet 3 sits at (-4,-2); the second group of enemies near (-2,-4) reaches the heart
		// unless the 2–3 link is drawn too, so a win uses 2 energy.
		Data("Chain", "[{\"creationTime\":0.5,\"destructionTime\":9,\"worldsIds\":[1,2,3]}]");
		Register("Chain", () =>
		{
			LevelScene.Planet(new Vector2(-4, -2), 3);
			EngineHost.Set(new GameObject("SolutionPlayer").AddComponent<SolutionPlayer>(), "data", Levels);
		}, right[0], right[1], new Vector2(-2, -4), new Vector2(-2.2f, -4.3f), new Vector2(-1.8f, -4.3f), new Vector2(-2, -4.6f));
		Load("Chain");
		Assert.True(Ended());
		Assert.Equal(MenuType.Victory, Menu.GetCurrentMenuType());
		Assert.Equal(2, Game.Instance.LevelManager.energyUsed);
	}

	[Fact]
	public void TestingAllScenes_PlaysTheLevelWithASolutionAndLogsGroupedResults()
	{
		TestHost.Fresh();
		Data("Solved", "[{\"creationTime\":0.5,\"destructionTime\":9,\"worldsIds\":[1,2]}]");
		Data("Unsolved");
		// A level that can't be skipped but has an empty solution is still listed under Skipped.
		Data("Fixed", "[]").canBeSkipped = false;
		Register("Solved", null, right);
		// The title scene supplies one map node for each level name, which the testing run walks
		// through.
		EngineHost.RegisterScene("TitleScreen", () => { foreach (var n in new[] { "Solved", "Unsolved", "Fixed" }) new GameObject(n).AddComponent<EditorMapNodeBehaviour>(); });
		var player = EngineHost.RegisterPrefab("SolutionPlayer", () =>
		{
			var g = new GameObject("SolutionPlayer");
			EngineHost.Set(g.AddComponent<SolutionPlayer>(), "data", Levels);
			return g;
		});
		EngineHost.RegisterScene("Testing", () =>
		{
			var t = new GameObject("testing").AddComponent<TestingAllScenesSolutions>();
			foreach (var (f, v) in new (string, object)[] { ("titleScreen", "TitleScreen"), ("data", Levels), ("solutionPlayerPrefab", player) })
				EngineHost.Set(t, f, v);
		});
		Load("Testing");
		Assert.True(EngineHost.RunUntil(() => EngineHost.Log.Contains("FINISH!!!"), 30));
		// The grouped results are logged as the entry just before "FINISH!!!".
		string results = EngineHost.Log[EngineHost.Log.IndexOf("FINISH!!!") - 1];
		Assert.Contains("\nSkipped\nFixed\n", results);
		Assert.Contains("\nWithout solution!!!\nUnsolved\n", results);
		Assert.Contains("\nwon with stars 3\nSolved\n", results);
		Assert.DoesNotContain("There were problems with solutions, please see the output above!", EngineHost.Log);
	}
}
