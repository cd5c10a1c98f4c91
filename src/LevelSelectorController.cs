using UnityEngine;

// The marker on the map's current level.
public class LevelSelectorController : MonoBehaviour
{
	public void setParent(GalaxyController galaxy) { }
	public void MoveTo(Vector3 position, float time, float delay) { }
}
