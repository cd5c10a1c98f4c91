using UnityEngine;

public class ShowSolutionViewController : MonoBehaviour
{
	public void EnableGlow() { }
	public void SetButtonUnlockedForTutorial() { }
}
