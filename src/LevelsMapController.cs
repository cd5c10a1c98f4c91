using UnityEngine;

// The levels map: galaxies, their locks and the level selector.
public class LevelsMapController : MonoBehaviour
{
	public LevelSelectorController levelSelector;
	[SerializeField]
	private bool screenScroll = true;

	// Set once a finished level's result is shown: nodes opened from then on open animated.
	public bool showingResult { get; private set; }

	public void checkGalaxyLocks()
	{
		showingResult = true;
		foreach (GalaxyController galaxy in GetComponentsInChildren<GalaxyController>())
			if (galaxy.IsLocked)
				galaxy.checkLock();
	}

	public bool screenScrollEnabled()
	{
		return screenScroll;
	}
}
