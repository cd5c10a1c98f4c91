using UnityEngine;

// One reward in the rewards scroll: its amount and reason; its dust flies to the receiver.
public class DustRewardViewController : MonoBehaviour
{
	[SerializeField]
	private UILabel amountLabel;

	[SerializeField]
	private UILabel reasonLabel;

	[SerializeField]
	private GameObject dust;

	public void setup(int amount, string reason)
	{
		amountLabel.text = "+" + amount;
		reasonLabel.text = reason;
	}

	public void playAnim(GameObject target)
	{
		TweenPosition.Begin(dust, 0.5f, target.transform.position, true);
	}
}
