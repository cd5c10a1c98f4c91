using System.Collections.Generic;
using UnityEngine;

public class SimpleEnergyProgessController : EnergyProgressController
{
	// Plays the tweens of the stars won.
	public void onShowVictory(List<GameObject> stars, int count)
	{
		for (int i = 0; i < count; i++)
		{
			UITweener tween = stars[i].GetComponent<UITweener>();
			if (tween)
				tween.ResetAndTweenForward();
		}
	}
}
