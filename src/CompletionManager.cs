using UnityEngine;

public class CompletionManager : MonoBehaviour
{
	public int[] energyForStars;
	public string levelStoryTag;
	public bool isLocked;
	public bool isShard;

	public bool canBeSkipped() { return false; }
	public bool isStoryLevel() { return false; }
}
