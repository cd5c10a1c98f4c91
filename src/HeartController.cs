using UnityEngine;

public class HeartController : MonoBehaviour
{
	public GameObject goldBorder;
	public int Health { get; private set; } = 5;

	// An enemy got through; the hit is remembered, so rewinding heals it.
	public void damage(int amount)
	{
		Health -= amount;
		HG.Game.Instance.gameStats.enemiesMissed++;
		HG.Game.Instance.TimeManager.RememberAction(new ReversingTimeAction(() => { Health += amount; }));
	}

	// The gold border's tween plays in when the story shows and back out before the victory.
	public void playStoryGoldAnimation() { goldBorder.GetComponent<UITweener>().PlayForward(); }
	public void playHideGoldAnimation() { goldBorder.GetComponent<UITweener>().PlayReverse(); }
}
