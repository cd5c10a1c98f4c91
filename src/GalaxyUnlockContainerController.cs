using HG;
using UnityEngine;

// The view of a galaxy's unlock offer: in F2P a recorded purchase of the galaxy unlocks it for the player.
public class GalaxyUnlockContainerController : MonoBehaviour
{
	public void UpdateState()
	{
		int id = GetComponentInParent<GalaxyController>().galaxyID;
		if (Game.IsF2P() && UM_InAppPurchaseManager.Client.IsProductPurchased("galaxy_" + id) && !Game.Instance.Player.IsGalaxyUnlocked(id))
			Game.Instance.Player.SetGalaxyUnlocked(id);
	}
}
