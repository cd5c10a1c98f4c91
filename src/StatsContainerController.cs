using UnityEngine;

public class StatsContainerController : MonoBehaviour
{
	public void setStats(int enemiesMissed, int linesCreated) { }
}
