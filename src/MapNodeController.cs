using System;
using System.Collections;
using UnityEngine;

public enum MapNodeType
{
	ConnectedPerfectLock
}

public enum StarState
{
	Inactive
}

// A level's node on the map.
public class MapNodeController : MonoBehaviour
{
	public event Action<bool> OnBecameActive;
	public string scene;
	public GalaxyController galaxy;
	public MapNodeType mapNodeType;

	public bool isCompleted { get; }

	public void setStateAll(StarState state) { }
	public IEnumerator updateActiveState(PlayerInfo.PlayerLevelInfo info, bool unblock) { yield break; }
	public bool checkActiveIncomplete() { return false; }
	public void setupTypes() { }
	public string getStarName() { return null; }
	public MapNodeController getNextLevel() { return null; }
}
