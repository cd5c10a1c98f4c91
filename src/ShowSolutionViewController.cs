using UnityEngine;

// The show-solution button: its glow, and its lock, opened once for the solution tutorial.
public class ShowSolutionViewController : MonoBehaviour
{
	[SerializeField]
	private GameObject glow;

	[SerializeField]
	private GameObject lockIcon;

	public void EnableGlow()
	{
		glow.SetActive(true);
	}

	public void SetButtonUnlockedForTutorial()
	{
		lockIcon.SetActive(false);
		HG.Game.Instance.Player.NeedSolutionTutorial = false;
		HG.Game.Instance.Player.save();
	}
}
