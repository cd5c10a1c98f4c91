using UnityEngine;

public class HeartController : MonoBehaviour
{
	public GameObject goldBorder;
	public int Health { get; }

	public void damage(int amount) { }
	public void playStoryGoldAnimation() { }
	public void playHideGoldAnimation() { }
}
