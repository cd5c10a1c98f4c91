using UnityEngine;

public class EnergyProgressController : MonoBehaviour
{
	public int starsToShow() { return 0; }
}
