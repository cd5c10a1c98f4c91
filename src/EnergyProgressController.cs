using HG;
using UnityEngine;

// Stars from the energy used against the level's thresholds: one star for each threshold not exceeded.
public class EnergyProgressController : MonoBehaviour
{
	[SerializeField]
	protected CompletionManager completionManager;

	public int starsToShow()
	{
		int stars = 0;
		foreach (int energy in completionManager.energyForStars)
			if (Game.Instance.LevelManager.energyUsed <= energy)
				stars++;
		return stars;
	}
}
