using UnityEngine;

// The marker on the map's current level.
public class LevelSelectorController : MonoBehaviour
{
	public void setParent(GalaxyController galaxy)
	{
		transform.SetParent(galaxy.transform);
	}

	public void MoveTo(Vector3 position, float time, float delay)
	{
		TweenPosition.Begin(gameObject, time, position, false).delay = delay;
	}
}
