using System;
using System.Collections.Generic;

[Serializable]
public class LevelData
{
	public string sceneName;
	public string storyTag;
	public bool storyShard;
	public List<int> stars;
	public List<string> addedMusic;
	public bool canBeSkipped;
	public bool isLocked;
	public string solution = "";

	public LevelData()
	{
		stars = new List<int>();
	}
}
