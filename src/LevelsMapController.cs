using UnityEngine;

// The levels map: galaxies, their locks and the level selector.
public class LevelsMapController : MonoBehaviour
{
	public LevelSelectorController levelSelector;

	public void checkGalaxyLocks() { }
	public bool screenScrollEnabled() { return false; }
}
