using System.Collections.Generic;
using UnityEngine;

// The levels' data asset.
public class LevelsInfo : ScriptableObject
{
	public List<LevelData> levels = new List<LevelData>();

	// null when the scene has no data.
	public LevelData Data(string sceneName)
	{
		return levels.Find(l => l.sceneName == sceneName);
	}
}
