using System.Collections.Generic;
using UnityEngine;

// The level scene's state: it registers itself with Game in Awake.
public class LevelManager : MonoBehaviour
{
	public GameplaySavingManager GameplaySavingManager { get; set; }
	public IEnumerable<Line.ChainController> LineChains { get { return new List<Line.ChainController>(); } }
	public float LevelTime { get; set; }
	public int energyUsed { get; set; }
	public LineTimeCreator LineTimeCreator { get; } = new LineTimeCreator();
	public Level.ArrowWatcher ArrowWatcher { get; } = new Level.ArrowWatcher();

	void Awake()
	{
		HG.Game.Instance.LevelManager = this;
	}

	public int getEnemiesCount() { return 0; }
	public void addWorld(WorldController world) { }
	public void removeWorld(WorldController world) { }
	public void increaseEnemyCount() { }
	public void decreaseEnemyCount() { }
	public void UpdataTimeManager() { }
	public void AddTimeDependant(ITimeSpecific obj) { }
	public void RemoveTimeDependant(ITimeSpecific obj) { }
}
