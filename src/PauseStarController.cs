using UnityEngine;

public class PauseStarController : MonoBehaviour {
	[SerializeField] private  DG.Tweening.DOTweenAnimation firstAnimation;

    public void playAnim()
	{
		GetComponent<UITweener>().PlayForward();
		firstAnimation.DOPlay();
		// A StarDustRewardController must exist under this object's parent, or the next line
		// throws a null reference.
		var rewardController = transform.parent.gameObject.GetComponentInChildren<StarDustRewardController>();
		rewardController.tryAddReward();
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update()
	{
	}
}
