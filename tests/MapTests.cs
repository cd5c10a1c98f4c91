/*
 * Drives the title-scene map through EngineHost and checks how galaxies, level nodes, the
 * selector, the scroll and the locks react to the player's level results. The helpers at the top
 * write results straight into the shared player profile with updateLevelInfo and read star sprite
 * names from the scene's nodes. Each test therefore calls TestHost.Fresh and Register first, then
 * loads TitleScreen and steps or runs the host. Tests that change static state, such as
 * HG.Game.F2P or the purchase list, restore it in finally blocks so later tests start clean.
 */
using System.Collections.Generic;
using System.Reflection;
using PlayerInfo;
using UnityEngine;
using static TitleScene;

public class MapTests
{
	static Player P => HG.Game.Instance.Player;
	/// <summary>
	/// Every result recorded through this helper belongs to galaxy_1, even for level_2 or for nodes
	/// a and b made outside the title scene.
	/// </summary>
	static void Won(string level, int stars) => P.updateLevelInfo(new EndLevelInfo(level, "galaxy_1", 5, stars, false, true));
	/// <summary>
	/// Positions match within 0.001 units, and a failure message shows both vectors.
	/// </summary>
	static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 1e-3f, a + " != " + b);
	/// <summary>
	/// Values seen for a star are star_Full, star_Empty and star_Inactive.
	/// </summary>
	static string Star(int node, int i) => Nodes[node].stars[i].spriteName;

	[Fact]
	public void MapAppliesResultOnceMovesOnAndStartsLevel()
	{
		TestHost.Fresh();
		Register(6);
		EngineHost.RegisterScene("level_2", () => { });
		// level_0 is stored as already won, while level_1 is left as a result the map has not
		// shown yet, which the map must apply and then clear.
		Won("level_0", 3);
		P.UnshownLevelInfo = new EndLevelInfo("level_1", "galaxy_1", 5, 3, false, true);
		int passed = 0, full = 0;
		// The counters prove that each galaxy event fires once and does not fire again after the
		// reload below.
		HG.Game.Instance.Achievements.onGalaxyPassed += () => passed++;
		HG.Game.Instance.Achievements.onGalaxyFullyCompleted += () => full++;
		EngineHost.LoadScene("TitleScreen");
		Tutorial.gameObject.SetActive(false);
		Tutorial.gameObject.SetActive(true);
		// At 0.2 s the pending result is consumed, but the view still shows the start state:
		// level_1's third star is empty, node 3 is inactive, galaxy 1 is already unlocked,
		// Container is hidden and the dim is at alpha 0.3.
		EngineHost.Run(0.2f);
		Assert.Null(P.UnshownLevelInfo);
		Assert.Equal(("star_Full", "star_Empty", "star_Inactive"), (Star(0, 2), Star(1, 2), Star(3, 0)));
		Assert.False(Galaxies[1].IsLocked);
		Assert.False(Container.activeSelf);
		Assert.Equal(0.3f, Dimmed.alpha, 3);
		// After 1.5 s more, level_1's third star is full, node 2's first star turns from inactive
		// to empty, and the selector sits on node 2 inside galaxy 1.
		EngineHost.Run(1.5f);
		Assert.Equal(("star_Full", "star_Empty"), (Star(1, 2), Star(2, 0)));
		Assert.Same(Galaxies[1].transform, Selector.transform.parent);
		Near(Nodes[2].transform.localPosition, Selector.transform.localPosition);
		// The expected x is −(20 + 5 × 16 / 9) ≈ −28.889.
		Assert.Equal(-(20 + 5 * 16f / 9), Scroll.transform.position.x, 3);
		Assert.Equal((1f, 1f), (Dimmed.alpha, Tutorial.alpha));
		Assert.Equal((1, 1), (passed, full));

		// Reloading with nothing pending fires neither galaxy event again, and the tutorial stays
		// at alpha 0 after 0.5 s.
		EngineHost.LoadScene("TitleScreen");
		EngineHost.Run(0.5f);
		Assert.Equal((1, 1, 0f), (passed, full, Tutorial.alpha));
		Nodes[3].SendMessage("OnClick");
		// Node 3 counts as active and incomplete only once level_2 holds three stars; two stars
		// are not enough.
		Won("level_2", 2);
		Assert.False(Nodes[3].checkActiveIncomplete());
		Won("level_2", 3);
		Assert.True(Nodes[3].checkActiveIncomplete());
		// Clicking node 2 must load level_2 within 2 s and record it, with galaxy_2, as the
		// current map level.
		Nodes[2].SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "level_2", 2));
		Assert.Equal(("galaxy_2", "level_2"), (HG.Game.Instance.CurrentMapLevelInfo.galaxyName, HG.Game.Instance.CurrentMapLevelInfo.sceneName));
	}

	[Fact]
	public void AShownResultIsNotShownAgainAfterARestart()
	{
		TestHost.Fresh();
		Register(9);
		// The pending result is saved before the first load, so the second load shows whether
		// consuming it was stored as well.
		P.UnshownLevelInfo = new EndLevelInfo("level_0", "galaxy_1", 5, 3, false, true);
		P.save();
		EngineHost.LoadScene("TitleScreen");
		EngineHost.Step();
		// After the second Fresh, called with false, the map is loaded again: the result must stay
		// consumed and the selector must not be parented to galaxy 0.
		TestHost.Fresh(false);
		Register(9);
		EngineHost.LoadScene("TitleScreen");
		EngineHost.Step();
		Assert.Null(P.UnshownLevelInfo);
		Assert.NotSame(Galaxies[0].transform, Selector.transform.parent);
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	[InlineData(true, true)]
	public void SecondGalaxyNeedsStarsAndFirstGalaxysLastLevel(bool stars, bool last)
	{
		TestHost.Fresh();
		// With three stars won, an argument of 3 is the case where the star condition holds and 4
		// the case where it does not.
		Register(stars ? 3 : 4);
		Won(last ? "level_1" : "level_0", 3);
		EngineHost.LoadScene("TitleScreen");
		EngineHost.Step();
		// Galaxy 1 opens only when both conditions hold; Container then hides and node 2's first
		// star turns from inactive to empty.
		bool open = stars && last;
		Assert.Equal((!open, !open), (Galaxies[1].IsLocked, Container.activeSelf));
		Assert.Equal(open ? "star_Empty" : "star_Inactive", Star(2, 0));
		// While the galaxy is locked, each check mark is shown exactly when its own condition is
		// met.
		if (!open)
			Assert.Equal((stars, last), (StarsCheck.activeSelf, LevelCheck.activeSelf));
		// The lock label always shows the three stars won over lockAmount.
		Assert.Equal("3/" + Lock.lockAmount, Lock.GetComponentInChildren<UILabel>().text);
	}

	[Fact]
	public void InF2POnlyAPurchaseOpensTheGalaxy()
	{
		TestHost.Fresh();
		Register(0);
		EngineHost.LoadScene("TitleScreen");
		Won("level_1", 3);
		// With F2P on, three stars on level_1 do not open the lock.
		HG.Game.F2P = true;
		try
		{
			Assert.False(Lock.checkLock());
			HG.Game.F2P = false;
			// Clearing the private previousGalaxy field keeps the lock closed even with F2P off.
			EngineHost.Set(Lock, "previousGalaxy", null);
			Assert.False(Lock.checkLock());
			HG.Game.F2P = true;
			// A recorded purchase of galaxy_2 opens the lock and also marks galaxy 2 unlocked in
			// the profile.
			UM_InAppPurchaseManager.Client.Purchased.Add("galaxy_2");
			Assert.True(Lock.checkLock());
			Assert.True(P.IsGalaxyUnlocked(2));
		}
		finally
		{
			// Both values are static, so they are reset even when an assertion fails.
			HG.Game.F2P = false;
			UM_InAppPurchaseManager.Client.Purchased.Clear();
		}
	}

	[Fact]
	public void StarsPercentIsEarnedOfPossibleStars()
	{
		TestHost.Fresh();
		var g = new GameObject("g").AddComponent<GalaxyController>();
		// An empty galaxy, with no possible stars, reports 0.
		Assert.Equal(0f, g.getStarsPercent());
		foreach (var n in new[] { "a", "b" })
		{
			var o = new GameObject(n);
			o.transform.SetParent(g.transform);
			o.AddComponent<MapNodeController>();
		}
		Won("a", 3);
		Won("b", 1);
		// Two child nodes allow 2 × 3 = 6 stars, and 3 + 1 = 4 earned gives 4 / 6 × 100 ≈ 66.667.
		Assert.Equal(400f / 6, g.getStarsPercent(), 3);
	}

	[Fact]
	public void ScrollKeepsGalaxyStartAtScreenEdge()
	{
		TestHost.Fresh();
		Register(9);
		EngineHost.LoadScene("TitleScreen");
		// Node 0's offset point is (5 × 16 / 9 ≈ 8.889, 0, 0).
		Near(new Vector3(5 * 16f / 9, 0, 0), Scroll.levelOffsetPoint(Nodes[0].gameObject));
		Near(new Vector3(12, 5, 0), Scroll.levelOffsetPoint(Nodes[1].gameObject));
		// Node 2 is checked with F2P on, and F2P is restored even if the check fails.
		HG.Game.F2P = true;
		try { Near(new Vector3(20, 0, 0), Scroll.levelOffsetPoint(Nodes[2].gameObject)); }
		finally { HG.Game.F2P = false; }
		// Without the GalaxyStartPoint object, node 0's offset point drops to zero.
		Object.DestroyImmediate(GameObject.Find("GalaxyStartPoint"));
		Near(Vector3.zero, Scroll.levelOffsetPoint(Nodes[0].gameObject));
	}

	[Fact]
	public void EditModeConnectionsFollowNodesAndNodeFieldsMapToLevelData()
	{
		TestHost.Fresh();
		Register(9);
		// isEditor is set before the scene loads, and one step after adding the manager lets the
		// connections be built.
		Application.isEditor = true;
		EngineHost.LoadScene("TitleScreen");
		new GameObject("background_level1");
		new GameObject("m").AddComponent<EditorLevelManager>();
		EngineHost.Step();
		// The width of 13 and the angle of 22.62° asserted below match a 12-by-5 step between the
		// linked nodes, since atan(5 / 12) ≈ 22.62° and √(12² + 5²) = 13; the link sits at (26,
		// 2.5, 0).
		var c = Links[2];
		Assert.Equal(("level_2 -> level_3", true), (c.name, c.isPerfectConnection));
		Near(new Vector3(26, 2.5f, 0), c.transform.position);
		Assert.Equal(22.62f, c.transform.eulerAngles.z, 2);
		foreach (var s in c.GetComponentsInChildren<UISprite>())
			Assert.Equal(("connector_gold", 13), (s.spriteName, s.width));
		// Link 0 is drawn with the white sprite, unlike perfect link 2.
		Assert.Equal("connector_white", Links[0].GetComponentInChildren<UISprite>().spriteName);
		Near(new Vector3(0.55f, 0.55f, 1), GameObject.Find("background_level1").transform.localScale);

		var e = new GameObject("level_7").AddComponent<EditorMapNodeBehaviour>();
		// Private serialized fields are set by name so that the private DataFromFields getter,
		// read by reflection, can be checked field by field.
		foreach (var (f, v) in new (string, object)[] { ("storyTag", "s"), ("showShard", true), ("oneStar", 9), ("twoStar", 6), ("threeStar", 4), ("addedMusic", new List<string> { "m" }) })
			EngineHost.Set(e, f, v);
		var p = typeof(EditorMapNodeBehaviour).GetProperty("DataFromFields", BindingFlags.NonPublic | BindingFlags.Instance);
		var d = (LevelData)p.GetValue(e);
		// showShard maps to storyShard, the three star fields become stars in order, and
		// canBeSkipped stays false.
		Assert.Equal(("level_7", "s", true, false, "m"), (d.sceneName, d.storyTag, d.storyShard, d.canBeSkipped, d.addedMusic[0]));
		Assert.Equal(new[] { 9, 6, 4 }, d.stars);
		// The setter is checked by writing changed stars and flags back and reading them again.
		d.stars = new List<int> { 1, 2, 3 };
		d.canBeSkipped = d.isLocked = true;
		p.SetValue(e, d);
		d = (LevelData)p.GetValue(e);
		Assert.Equal((1, 3, true, true), (d.stars[0], d.stars[2], d.canBeSkipped, d.isLocked));
	}
}
