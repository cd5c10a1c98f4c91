using System;
using UnityEngine;
using UnityEngine.UI;

// The host's part for level scenes: the line and enemy prefabs and a level (camera, managers, planets, heart, swarm).
static class LevelScene
{
	// Builds the level's GameOverController (END-OF-LEVEL fills it); by default a bare one.
	public static Func<GameOverController> GameOver = null;

	static GameObject Go(string name, Transform parent = null, string tag = null)
	{
		var g = new GameObject(name);
		if (tag != null) g.tag = tag;
		if (parent) g.transform.SetParent(parent, false);
		return g;
	}
	static T Add<T>(GameObject g, params object[] fields) where T : Component
	{
		var c = g.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) EngineHost.Set(c, (string)fields[i], fields[i + 1]);
		return c;
	}
	static GameObject Sprite(string name, Transform parent = null)
	{
		var g = Go(name, parent);
		g.AddComponent<SpriteRenderer>().material = new Material();
		return g;
	}

	// Sound clips and prefabs: "Level/Line", "Level/Enemy", "Level/Carrier", their effects and "Level/Arrow".
	public static void RegisterPrefabs()
	{
		foreach (var s in new[] { "link_end", "link_break", "exploision", "show_menu", "hide_menu" })
			EngineHost.RegisterAsset("Sounds/sound/" + s, new AudioClip { name = s });
		var local = EngineHost.RegisterPrefab("Level/LinkBreak", () => Sprite("LinkBreak"));
		var main = EngineHost.RegisterPrefab("Level/LinkBreakMain", () => Sprite("LinkBreakMain"));
		EngineHost.RegisterPrefab("Level/Line", () =>
		{
			var g = Go("Line", null, "Line");
			Add<SimpleStringLineController>(g, "lineMaterial", new Material { mainTexture = new Texture() }, "widthLine", 0.1f,
				"destructionParticlesLocal", local, "destructionParticlesMain", main);
			Add<BoxCollider2D>(g, "size", new Vector2(0, 0.1f));
			for (int i = 0; i < 3; i++) Go("node" + i, g.transform);
			return g;
		});
		var boom = EngineHost.RegisterPrefab("Level/Explosion", () => Sprite("Explosion"));
		GameObject Enemy(string path, EnemyController.TypeOfEnemy type, GameObject self) => EngineHost.RegisterPrefab(path, () =>
		{
			var g = Sprite(type.ToString());
			g.tag = "Enemy";
			Add<EnemyController>(g, "myType", type, "explosionPrefab", boom, "twoHealthExplosionMaterial", new Material()).selfPrefab = self ?? g;
			Add<CircleCollider2D>(g, "radius", 0.2f);
			return g;
		});
		Enemy("Level/Carrier", EnemyController.TypeOfEnemy.Carrier, Enemy("Level/Enemy", EnemyController.TypeOfEnemy.Simple, null));
		EngineHost.RegisterPrefab("Level/Arrow", () =>
		{
			var g = Go("Arrow");
			Add<TweenColor>(Sprite("arrowMain", g.transform)).enabled = false;
			Add<Text>(Go("label", g.transform));
			return g;
		});
	}

	// Camera, GameManager, LevelManager (with the line prefab) and GameOverController; call inside a scene build.
	public static GameManager Level()
	{
		if (Resources.Load("Level/Line") == null) RegisterPrefabs();
		var cam = Go("Camera", null, "MainCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		Add<Camera>(cam, "orthographicSize", 5f);
		var gm = Add<GameManager>(Go("GameManager"));
		Add<LevelManager>(gm.gameObject, "linePrefab", Resources.Load("Level/Line"));
		gm.GameOverController = GameOver != null ? GameOver() : Go("GameOver").AddComponent<GameOverController>();
		return gm;
	}

	public static WorldController Planet(Vector2 pos, int id, float lockBase = 2, float lockMax = 5)
	{
		var g = Go("Planet" + id, null, "World");
		g.transform.position = pos;
		Sprite("world", g.transform);
		var lockImage = Sprite("lock", g.transform);
		Add<WorldDeactivatorData>(lockImage, "baseValue", lockBase, "maxDeactivatedValue", lockMax);
		lockImage.SetActive(false);
		Add<CircleCollider2D>(g, "radius", 0.5f);
		Add<WorldDeactivator>(g, "lockImage", lockImage);
		return Add<WorldController>(g, "magnetingRadius", 1.2f, "WorldIdOnLevel", id);
	}

	public static HeartController Heart(Vector2 pos)
	{
		var g = Go("Heart", null, "Heart");
		g.transform.position = pos;
		Go("goldBorder", g.transform).SetActive(false);
		Add<CircleCollider2D>(g, "radius", 0.5f);
		return Add<HeartController>(g, "goldBorder", g.transform.Find("goldBorder").gameObject);
	}

	// A swarm flying at target; carriers[i] makes enemy i a carrier.
	public static EnemySwarmController Swarm(Component target, Vector2[] enemies, params bool[] carriers)
	{
		var g = Go("Swarm");
		var s = Add<EnemySwarmController>(g, "target", target.gameObject, "arrowPrefab", Resources.Load("Level/Arrow"));
		for (int i = 0; i < enemies.Length; i++)
		{
			var e = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(i < carriers.Length && carriers[i] ? "Level/Carrier" : "Level/Enemy"));
			e.transform.SetParent(g.transform);
			e.transform.position = enemies[i];
		}
		return s;
	}

	public static void Register(string name, Action build) => EngineHost.RegisterScene(name, () => { Level(); build(); });

	public static Vector2 ScreenPoint(Vector2 world) => Camera.main.WorldToScreenPoint(world);

	// A finger down at world point from, moved to to over frames, then lifted (unless release is false).
	public static void Drag(Vector2 from, Vector2 to, int frames = 6, bool release = true)
	{
		EngineHost.TouchDown(ScreenPoint(from));
		EngineHost.Step();
		for (int i = 1; i <= frames; i++)
		{
			EngineHost.TouchMove(ScreenPoint(Vector2.Lerp(from, to, (float)i / frames)));
			EngineHost.Step();
		}
		if (!release) return;
		EngineHost.TouchUp();
		EngineHost.Step();
	}
}
