using UnityEngine;

// The levels' data asset.
public class LevelsInfo : ScriptableObject
{
	public LevelData Data(string sceneName) { return null; }
}
