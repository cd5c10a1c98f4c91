using System.Collections.Generic;
using UnityEngine;

// Builds "TitleScreen": galaxy_1 (level_0, level_1) and galaxy_2 (level_2, level_3 behind a perfect lock) in one
// chain, galaxy_2 locked by stars and galaxy_1's last level; a scroll with its mover, a selector, a dimmed widget.
static class TitleScene
{
	public static MapNodeController[] Nodes = new MapNodeController[4];
	public static GalaxyController[] Galaxies = new GalaxyController[2];
	public static List<MapConnectionBehaviour> Links = new List<MapConnectionBehaviour>();
	public static MapLockController Lock;
	public static GameObject StarsCheck, LevelCheck, Container;
	public static UIWidget Dimmed, Tutorial;
	public static MoveScrollToLevel Scroll;
	public static LevelSelectorController Selector;

	static T Add<T>(string name, Component parent) where T : Component
	{
		var g = new GameObject(name);
		if (parent) g.transform.SetParent(parent.transform, false);
		return g.AddComponent<T>();
	}

	static MapLockConditionController Cond(string name, out GameObject check)
	{
		var c = Add<MapLockConditionController>(name, Lock);
		check = new GameObject("check");
		check.SetActive(false);
		check.transform.SetParent(c.transform, false);
		EngineHost.Set(c, "checkMark", check);
		return c;
	}

	public static void Register(int lockAmount) => EngineHost.RegisterScene("TitleScreen", () =>
	{
		Add<Camera>("Camera", null).tag = "MainCamera";
		Scroll = Add<MoveScrollToLevel>("Scroll", null);
		var map = Add<LevelsMapController>("Map", Scroll);
		map.levelSelector = Selector = Add<LevelSelectorController>("Selector", map);
		var panel = Add<MapVisiblePanelController>("Panel", null);
		EngineHost.Set(panel, "widgetsToHideOnMotion", new List<UIWidget> { (Dimmed = Add<UIWidget>("Dimmed", null)) });
		EngineHost.Set(panel, "scroll", Scroll.gameObject.AddComponent<UIScrollView>());
		EngineHost.Set(panel, "scrollMover", Scroll);
		Links.Clear();
		for (int i = 0; i < 4; i++)
		{
			var g = Galaxies[i / 2];
			if (i % 2 == 0)
			{
				g = Galaxies[i / 2] = Add<GalaxyController>("galaxy_" + (i / 2 + 1), map);
				g.mapController = map;
				g.galaxyID = i / 2 + 1;
				g.transform.localPosition = new Vector3(i * 10, 0, 0);
				new GameObject("GalaxyStartPoint").transform.SetParent(g.transform, false);
			}
			var n = Nodes[i] = Add<MapNodeController>("level_" + i, g);
			n.transform.localPosition = new Vector3(i % 2 * 12, i % 2 * 5, 0);
			n.stars = new[] { Add<UISprite>("star", n), Add<UISprite>("star", n), Add<UISprite>("star", n) };
			if (i % 2 == 0) g.FirstLevel = n; else g.LastLevel = n;
			if (i == 0) continue;
			var c = Add<MapConnectionBehaviour>("link", g);
			c.from = Nodes[i - 1];
			c.to = n;
			Add<UISprite>("inactive", c);
			EngineHost.Set(c.gameObject.AddComponent<EditorMapConnectionBehaviour>(), "sliderForground", Add<UISprite>("slider", c));
			Links.Add(c);
		}
		Nodes[3].mapNodeType = MapNodeType.ConnectedPerfectLock;
		var l = Lock = Add<MapLockController>("Lock", Galaxies[1]);
		l.lockAmount = lockAmount;
		foreach (var f in new[] { "valueLable", "levelNameLabel" }) EngineHost.Set(l, f, Add<UILabel>(f, l));
		foreach (var f in new[] { "bgSprite", "lockImage", "galaxyPreviewBG" }) EngineHost.Set(l, f, Add<UI2DSprite>(f, l));
		EngineHost.Set(l, "lockedEffectMaterial", new Material());
		EngineHost.Set(l, "previousGalaxy", Galaxies[0]);
		EngineHost.Set(l, "starsController", Cond("stars", out StarsCheck));
		EngineHost.Set(l, "levelController", Cond("level", out LevelCheck));
		EngineHost.Set(l, "UnlockContaier", Container = Add<GalaxyUnlockContainerController>("Unlock", l).gameObject);
		Tutorial = Add<UIWidget>("Tutorial", Nodes[2]);
		Tutorial.alpha = 0;
		var tw = Tutorial.gameObject.AddComponent<TweenAlpha>();
		tw.from = 0;
		tw.enabled = false;
		var u = Tutorial.gameObject.AddComponent<MapUnlockTutorialController>();
		EngineHost.Set(u, "mapNode", Nodes[2]);
		EngineHost.Set(u, "lockController", l);
	});
}
