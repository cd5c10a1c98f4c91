using System.Collections.Generic;
using UnityEngine;

public class SimpleEnergyProgessController : EnergyProgressController
{
	public void onShowVictory(List<GameObject> stars, int count) { }
}
