using UnityEngine;

// The loaded level's data from LevelsInfo: star thresholds (energy), story, lock and skip.
public class CompletionManager : MonoBehaviour
{
	[SerializeField]
	private LevelsInfo data;

	public int[] energyForStars;
	public string levelStoryTag;
	public bool isLocked;
	public bool isShard;
	private bool skippable;

	private void Awake()
	{
		LevelData level = data.Data(Application.loadedLevelName);
		energyForStars = level.stars.ToArray();
		levelStoryTag = level.storyTag;
		isLocked = level.isLocked;
		isShard = level.storyShard;
		skippable = level.canBeSkipped;
	}

	public bool canBeSkipped() { return skippable; }
	public bool isStoryLevel() { return !string.IsNullOrEmpty(levelStoryTag); }
}
