/*
 * Drives single levels frame by frame to check linking, enemies and rewinding: how a dragged link
 * snaps, is placed, follows its planets and breaks; how a swarm flies, dies on links or hits the
 * heart; how a carrier splits; and how enemies lock planets. Load registers a scene whose builder
 * fills the static worlds, heart and swarm fields, so the tests reach the objects made inside the
 * scene. Links are made by dragging between points and stepping frames, and the results are read
 * from the LevelManager, the GameManager and the objects in the scene. Near compares vectors
 * within 0.05.
 */
using System;
using System.Linq;
using UnityEngine;

public class LevelPlayTests
{
	static LevelManager Level => HG.Game.Instance.LevelManager;
	static GameManager Manager => HG.Game.Instance.getManager();
	static readonly Vector2 A = new Vector2(-3, 0), B = new Vector2(3, 0), Far = new Vector2(40, 0);
	/// <summary>
	/// Filled by the scene builder; world i holds planet id i + 1.
	/// </summary>
	static WorldController[] worlds;
	static HeartController heart;
	static EnemySwarmController swarm;

	// Planets 1..n at the given points, a heart and optionally a swarm built from them.
	static void Load(Vector2[] planets, Vector2 heartAt, Func<EnemySwarmController> makeSwarm = null)
	{
		LevelScene.Register("Level", () =>
		{
			worlds = planets.Select((p, i) => LevelScene.Planet(p, i + 1)).ToArray();
			heart = LevelScene.Heart(heartAt);
			// Invoked after the planets and the heart exist, so the swarm may be aimed at either.
			swarm = makeSwarm?.Invoke();
		});
		EngineHost.LoadScene("Level");
		// One frame starts the level.
		EngineHost.Step();
	}

	static LineController[] Lines => UnityEngine.Object.FindObjectsOfType<LineController>();

	static LineController Link(Vector2 from, Vector2 to)
	{
		LevelScene.Drag(from, to);
		// Six frames are enough to place a link after the release (see the first test).
		EngineHost.Step(6);
		return Lines.Last();
	}

	static bool Spawned(string name) => GameObject.Find(name + "(Clone)") != null;

	[Fact]
	public void ALinkFollowsTheFingerSnapsAndIsPlacedAfterFiveUpdates()
	{
		TestHost.Fresh();
		Load(new[] { A, B }, new Vector2(0, -4));
		// Held without release for 4 frames: the loose end follows the finger and no planet is
		// attached yet.
		LevelScene.Drag(A, new Vector2(0, 2), 4, false);
		var line = Lines.Single();
		Assert.Equal(new Vector2(0, 2), line.DotEnd, new Near());
		Assert.Null(line.SecondWorld);
		// About 0.85 off B is still within snapping reach, and the end jumps to B's centre.
		EngineHost.TouchMove(LevelScene.ScreenPoint(B + new Vector2(0.6f, 0.6f)));
		EngineHost.Step();
		Assert.Same(worlds[1], line.SecondWorld);
		Assert.Equal(B, line.DotEnd);
		EngineHost.TouchUp();
		EngineHost.Step(6);
		// Still in creation after 6 frames, active on the 7th.
		Assert.Equal(LineStateName.creation, line.CurrentState);
		EngineHost.Step();
		Assert.Equal(LineStateName.active, line.CurrentState);
		var chain = Level.LineChains.Single().MyInfo;
		Assert.Equal(new[] { 1, 2 }, chain.worldsIds);
		// creationTime is the level time at placing, within one frame of 0.03 s.
		Assert.InRange(chain.creationTime, Level.LevelTime - 0.03f, Level.LevelTime);
		Assert.Equal(1, Level.energyUsed);
		Assert.Equal(1, HG.Game.Instance.gameStats.linesCreated);
		Assert.Contains("link_end", EngineHost.PlayedSounds);

		// A drag to empty space leaves nothing and costs no energy.
		LevelScene.Drag(A, new Vector2(0, 3));
		EngineHost.Step(7);
		Assert.Single(Lines);
		Assert.Equal(1, Level.energyUsed);
	}

	// A planet at (0,2) with a second, wider collider: the link crosses both, then only the wide one.
	[Fact]
	public void ALinkStillCrossingOneColliderOfAForeignPlanetIsNotPlaced()
	{
		TestHost.Fresh();
		// The heart is far away so it takes no part.
		Load(new[] { A, B, new Vector2(0, 2) }, Far);
		// The extra collider of radius 2.5 reaches y = -0.5, so the straight link along y = 0
		// still crosses it even though the finger went round above the planet.
		worlds[2].gameObject.AddComponent<CircleCollider2D>().radius = 2.5f;
		EngineHost.TouchDown(LevelScene.ScreenPoint(A));
		EngineHost.Step();
		foreach (var p in new[] { new Vector2(-3, 2), new Vector2(-3, 4), new Vector2(0, 4), new Vector2(3, 4), new Vector2(3, 2), B })
		{
			EngineHost.TouchMove(LevelScene.ScreenPoint(p));
			EngineHost.Step();
		}
		EngineHost.TouchUp();
		EngineHost.Step(8);
		Assert.Empty(Lines);
	}

	// The snapped planet is kept for 0.3 s after the finger leaves its reach.
	[Theory]
	[InlineData(3, true)]
	[InlineData(20, false)]
	public void ReleasedOffAPlanetItAttachesOnlyWithin03s(int framesAway, bool placed)
	{
		TestHost.Fresh();
		Load(new[] { A, B }, new Vector2(0, -4));
		LevelScene.Drag(A, B, 6, false);
		// (3,3) is 3 away from B, out of reach, so the end is freed at once; 3 frames fall within
		// the grace time and 20 frames don't.
		EngineHost.TouchMove(LevelScene.ScreenPoint(new Vector2(3, 3)));
		EngineHost.Step(framesAway);
		Assert.Null(Lines.Single().SecondWorld);
		EngineHost.TouchUp();
		EngineHost.Step(8);
		Assert.Equal(placed ? 1 : 0, Lines.Length);
		Assert.Equal(placed ? 1 : 0, Level.energyUsed);
	}

	[Fact]
	public void PlacingDiscardsASimilarLinkBreaksCrossedLinksAndHurtsEnemiesUnderIt()
	{
		TestHost.Fresh();
		Vector2 c = new Vector2(0, 3), d = new Vector2(0, -3);
		Load(new[] { A, B, c, d }, new Vector2(0, -8), () => LevelScene.Swarm(heart, new[] { new Vector2(0, -1), Far }));
		var ab = Link(A, B);
		// The reverse link between the same planets is dropped and costs no energy.
		Link(B, A);
		Assert.Single(Lines);
		Assert.Equal(1, Level.energyUsed);
		Assert.Equal(2, Level.getEnemiesCount());
		// The vertical c–d link crosses A–B, which breaks, and passes over the enemy at (0,-1),
		// which dies.
		var cd = Link(c, d);
		Assert.Equal(new[] { cd }, Lines);
		Assert.True(Spawned("LinkBreakMain"));
		Assert.Equal(2, Level.energyUsed);
		Assert.Equal(new[] { 3, 4 }, Level.LineChains.Single().MyInfo.worldsIds);
		Assert.Equal(1, Level.getEnemiesCount());
		Assert.False(swarm.Enemies[0].gameObject.activeSelf);
	}

	[Fact]
	public void APlacedLinkFollowsItsPlanetsIsPluckedAndBreaksOnTheHeart()
	{
		TestHost.Fresh();
		Load(new[] { A, B }, new Vector2(-1, -6), () => LevelScene.Swarm(heart, new[] { new Vector2(-1, 2), Far }));
		var line = Link(A, B);
		// The link follows B to (3,1), so it lies on y = (x + 3) / 6; plucked is true once any
		// child node is more than 0.005 off that line.
		worlds[1].transform.position = new Vector3(3, 1, 0);
		EngineHost.Step();
		Assert.Equal(new Vector2(3, 1), line.DotEnd);
		Func<bool> plucked = () => line.GetComponentsInChildren<Transform>().Any(n => n != line.transform && Mathf.Abs(n.position.y - (n.position.x + 3) / 6) > 0.005f);
		EngineHost.Run(1);
		Assert.False(plucked());
		// The enemy at (-1,2) flies toward the heart at (-1,-6) and dies on the link; five frames
		// later the link shows the pluck.
		Assert.True(EngineHost.RunUntil(() => Level.getEnemiesCount() == 1, 5));
		EngineHost.Step(5);
		Assert.True(plucked());
		Assert.Contains("exploision", EngineHost.PlayedSounds);
		// At x = 0 the link is at y = 0.5, so the heart is placed right on it.
		heart.transform.position = new Vector3(0, 0.5f, 0);
		EngineHost.Step(2);
		Assert.Empty(Lines);
		Assert.True(Spawned("LinkBreak") && Spawned("LinkBreakMain"));
		// The main break effect is scaled to about 3 in x.
		Assert.Equal(3, GameObject.Find("LinkBreakMain(Clone)").transform.localScale.x, 1);
		Assert.Contains("link_break", EngineHost.PlayedSounds);
	}

	// A foreign planet on a placed link, or one of its planets off screen, breaks it.
	[Theory]
	[InlineData(0, 0.3f)]
	[InlineData(12, 0)]
	public void APlacedLinkBreaksOnAForeignPlanetOrWhenAPlanetLeavesTheScreen(float x, float y)
	{
		TestHost.Fresh();
		Load(new[] { A, B, new Vector2(0, 4) }, new Vector2(0, -4));
		Link(A, B);
		(x == 0 ? worlds[2] : worlds[1]).transform.position = new Vector3(x, y, 0);
		EngineHost.Step(2);
		Assert.Empty(Lines);
		Assert.Equal(x == 0, Spawned("LinkBreak"));
		Assert.True(Spawned("LinkBreakMain"));
	}

	[Fact]
	public void ASwarmFliesInDiesOnALinkAndTheLevelIsWon()
	{
		TestHost.Fresh();
		bool won = false;
		Load(new[] { new Vector2(2, 2.5f), new Vector2(2, -2.5f) }, new Vector2(-6, 0), () => LevelScene.Swarm(heart, new[] { new Vector2(9.5f, 0.5f), new Vector2(10, -0.5f) }));
		Manager.OnWinning += () => won = true;
		EngineHost.Step(2);
		var arrow = GameObject.Find("Arrow(Clone)");
		Assert.True(arrow.activeSelf);
		// The arrow shows the time until the swarm arrives.
		Assert.Equal("1.2s", arrow.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Vector3 start = swarm.Enemies[0].transform.position;
		float t0 = Level.LevelTime;
		Link(worlds[0].getPosition(), worlds[1].getPosition());
		EngineHost.Run(2);
		// Enemies move at 0.5 units per second: the distance covered equals half the elapsed level
		// time.
		Assert.Equal(0.5f * (Level.LevelTime - t0), (start - swarm.Enemies[0].transform.position).magnitude, 2);
		Assert.False(arrow.activeSelf);
		Assert.Equal(2, Level.getEnemiesCount());
		Assert.True(EngineHost.RunUntil(() => won, 20));
		Assert.Equal(0, Level.getEnemiesCount());
		// No enemy reached the heart, so its health is still 5.
		Assert.Equal(5, heart.Health);
		Assert.Equal(LevelState.Ended, Manager.getCurrentLevelState());
		Assert.Equal(MenuType.Victory, Manager.GameOverController.GetCurrentMenuType());
	}

	[Fact]
	public void ACarrierSplitsIntoTwoFlyingChildrenAndRewindingUndoesTheSplit()
	{
		TestHost.Fresh();
		Load(new[] { new Vector2(6, 2.5f), new Vector2(6, -2.5f) }, new Vector2(-6, 0), () => LevelScene.Swarm(heart, new[] { new Vector2(8.5f, 0), Far }, true));
		var carrier = swarm.Enemies[0];
		Link(worlds[0].getPosition(), worlds[1].getPosition());
		// With the carrier flag the count is 3 both before and after the split: the two children
		// plus the far enemy.
		Assert.Equal(3, Level.getEnemiesCount());
		Assert.True(EngineHost.RunUntil(() => !carrier.gameObject.activeSelf, 5));
		EngineHost.Run(0.3f);
		var children = UnityEngine.Object.FindObjectsOfType<EnemyController>().Where(e => !swarm.Enemies.Contains(e)).ToArray();
		Assert.Equal(2, children.Length);
		// 0.3 s after the split the children are 0.05 to 0.6 away from the carrier and apart from
		// each other.
		Assert.All(children, c => Assert.InRange((c.transform.position - carrier.transform.position).magnitude, 0.05f, 0.6f));
		Assert.NotEqual(children[0].transform.position, children[1].transform.position);
		Assert.Equal(3, Level.getEnemiesCount());
		EngineHost.Run(1);
		Assert.All(children, c => Assert.True(c.gameObject.activeSelf));
		Manager.restartLevel();
		Assert.True(EngineHost.RunUntil(() => Manager.getCurrentLevelState() == LevelState.Playing, 5));
		// Rewinding destroys the children, brings the carrier back at (8.5,0) and clears links and
		// energy.
		Assert.All(children, c => Assert.True(c == null));
		Assert.True(carrier.gameObject.activeSelf);
		Assert.Equal(new Vector3(8.5f, 0, 0), carrier.transform.position, new Near());
		Assert.Equal(3, Level.getEnemiesCount());
		Assert.Empty(Lines);
		Assert.Equal(0, Level.energyUsed);
	}

	// Children that die on the heart while still flying out are counted back by a restart: the level is won only when no enemy is left.
	[Fact]
	public void ARestartAfterAFlyOutDeathCountsTheChildrenBack()
	{
		TestHost.Fresh();
		bool won = false, enemyLeft = false;
		// The link at x = -5.4 lies between the carrier at (-3,0) and the heart at (-6,0), so the
		// split children hit the heart on their way out.
		Load(new[] { new Vector2(-5.4f, 2), new Vector2(-5.4f, -2) }, new Vector2(-6, 0), () => LevelScene.Swarm(heart, new[] { new Vector2(-3, 0), new Vector2(10, 0) }, true));
		Manager.OnWinning += () => { won = true; enemyLeft = swarm.Enemies.Any(e => e.gameObject.activeSelf); };
		Link(worlds[0].getPosition(), worlds[1].getPosition());
		// Health goes from 5 to 3 while the enemy count drops to 1, the far enemy.
		Assert.True(EngineHost.RunUntil(() => heart.Health == 3, 8));
		Assert.Equal(1, Level.getEnemiesCount());
		Manager.restartLevel();
		Assert.True(EngineHost.RunUntil(() => Manager.getCurrentLevelState() == LevelState.Playing, 10));
		Assert.Equal(3, Level.getEnemiesCount());
		// After the restart both children count again, and the win waits until no swarm enemy is
		// active.
		Assert.True(EngineHost.RunUntil(() => won, 40));
		Assert.False(enemyLeft);
	}

	[Fact]
	public void HitsOnTheHeartLoseTheLevelAndRewindingHealsThem()
	{
		TestHost.Fresh();
		// One planet can't make a link, so all three enemies reach the heart.
		Load(new[] { A }, new Vector2(-6, 3), () => LevelScene.Swarm(heart, new[] { new Vector2(-6, -1), new Vector2(-5.5f, -1.5f), new Vector2(-6.5f, -1.5f) }, true, true, true));
		Assert.True(EngineHost.RunUntil(() => Manager.getCurrentLevelState() == LevelState.Ended, 10));
		// Health falls from 5 to -1 over three missed enemies.
		Assert.Equal(-1, heart.Health);
		Assert.Equal(3, HG.Game.Instance.gameStats.enemiesMissed);
		Assert.Equal(0, Level.getEnemiesCount());
		Assert.Equal(MenuType.GameOver, Manager.GameOverController.GetCurrentMenuType());
		Manager.restartLevel();
		// A restart first rewinds; the level plays again with full health and a count of 6.
		Assert.Equal(LevelState.Rewinding, Manager.getCurrentLevelState());
		Assert.True(EngineHost.RunUntil(() => Manager.getCurrentLevelState() == LevelState.Playing, 5));
		Assert.Equal(5, heart.Health);
		Assert.Equal(6, Level.getEnemiesCount());
		Assert.Equal(new Vector3(-6, -1, 0), swarm.Enemies[0].transform.position, new Near());
	}

	[Fact]
	public void AnEnemyLocksAPlanetWhichLosesItsLinkAndRewindingClearsTheLock()
	{
		TestHost.Fresh();
		// The swarm targets planet B instead of the heart.
		Load(new[] { A, B }, new Vector2(0, -4), () => LevelScene.Swarm(worlds[1], new[] { new Vector2(5, 0), Far }));
		Link(A, B);
		var locked = worlds[1];
		var lockImage = locked.transform.Find("lock").gameObject;
		Assert.True(EngineHost.RunUntil(() => lockImage.activeSelf, 5));
		// A locked planet leaves the level's worlds, loses its link and is tinted.
		Assert.DoesNotContain(locked, Level.Worlds);
		Assert.Empty(Lines);
		Assert.NotEqual(Color.white, locked.transform.Find("world").GetComponent<SpriteRenderer>().color);
		EngineHost.Step();
		Assert.Equal(0.4f, lockImage.GetComponent<Renderer>().material.GetFloat("_AlphaCutoff"), 1);
		EngineHost.Run(1);
		// The lock's alpha cutoff goes from about 0.4 to about 0.2 over a second.
		Assert.Equal(0.2f, lockImage.GetComponent<Renderer>().material.GetFloat("_AlphaCutoff"), 1);
		LevelScene.Drag(B, A);
		// A link from a locked planet isn't placed.
		EngineHost.Step(7);
		Assert.Empty(Lines);
		Manager.restartLevel();
		EngineHost.Step();
		// One frame after the restart the lock image is hidden; the colour is white again once the
		// level plays.
		Assert.False(lockImage.activeSelf);
		Assert.True(EngineHost.RunUntil(() => Manager.getCurrentLevelState() == LevelState.Playing, 5));
		Assert.Equal(Color.white, locked.transform.Find("world").GetComponent<SpriteRenderer>().color);
	}

	// Locks add up to the planet's maximum (5 s here), not beyond.
	[Fact]
	public void ALockIsCappedAtItsMaximumAndThePlanetComesBack()
	{
		TestHost.Fresh();
		Load(new[] { A, B }, new Vector2(0, -4));
		var deactivator = worlds[1].GetComponent<WorldDeactivator>();
		deactivator.DeactivateWorld(4);
		deactivator.DeactivateWorld(4);
		// Two locks of 4 s give 8 s, cut to 5 s: still locked at 4.9 s and back by 5.1 s.
		EngineHost.Run(4.9f);
		Assert.DoesNotContain(worlds[1], Level.Worlds);
		EngineHost.Run(0.2f);
		Assert.Contains(worlds[1], Level.Worlds);
		Assert.False(worlds[1].transform.Find("lock").gameObject.activeSelf);
		Link(A, B);
		Assert.Single(Lines);
	}

	class Near : System.Collections.Generic.IEqualityComparer<Vector2>, System.Collections.Generic.IEqualityComparer<Vector3>
	{
		public bool Equals(Vector2 a, Vector2 b) => (a - b).magnitude < 0.05f;
		public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude < 0.05f;
		/// <summary>
		/// Every vector hashes to 0, so only Equals decides.
		/// </summary>
		public int GetHashCode(Vector2 v) => 0;
		public int GetHashCode(Vector3 v) => 0;
	}
}
