using UnityEngine;

public class StarDustRewardController : MonoBehaviour
{
	public void tryAddReward() { }
}
