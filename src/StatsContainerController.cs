using UnityEngine;

public class StatsContainerController : MonoBehaviour
{
	[SerializeField]
	private UILabel enemiesMissedLabel;

	[SerializeField]
	private UILabel linesCreatedLabel;

	public void setStats(int enemiesMissed, int linesCreated)
	{
		enemiesMissedLabel.text = enemiesMissed.ToString();
		linesCreatedLabel.text = linesCreated.ToString();
	}
}
