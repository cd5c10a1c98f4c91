using UnityEngine;

// A galaxy's sun node on the map.
public class MapSunNodeController : MonoBehaviour
{
	public void checkLock() { }
}
