using UnityEngine;

// A galaxy's sun node on the map: its lock shows while the galaxy is locked.
public class MapSunNodeController : MonoBehaviour
{
	[SerializeField]
	private GameObject lockSign;

	public void checkLock()
	{
		lockSign.SetActive(GetComponentInParent<GalaxyController>().IsLocked);
	}
}
