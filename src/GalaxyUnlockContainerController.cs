using UnityEngine;

// The view of a galaxy's unlock conditions.
public class GalaxyUnlockContainerController : MonoBehaviour
{
	public void UpdateState() { }
}
