using UnityEngine;

// The pause star's dust: given the first time it is asked for.
public class StarDustRewardController : MonoBehaviour
{
	[SerializeField]
	private int amount = 1;

	private bool rewarded;

	public void tryAddReward()
	{
		if (rewarded)
			return;
		rewarded = true;
		HG.Game.Instance.Player.addDust(amount, "pauseStar");
	}
}
