using UnityEngine;

// Shows the player's star count.
public class StarsCounterController : MonoBehaviour
{
	[SerializeField] UILabel label;

	void Start()
	{
		label.text = HG.Game.Instance.Player.getStarsCount().ToString();
	}
}
