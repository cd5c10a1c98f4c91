/*
 * Shows dust rewards as a row of NGUI grid children and scrolls through them. addReward credits
 * the player and adds one view per reward. startScrolling then appends a copy of the first child
 * and centers each next child in turn, on a repeating real-time delay. Half a second after a child
 * is centered, its reward animation plays toward the block receiver.
 */
using UnityEngine;
using CALRIVAN;

public class RewardsViewController: MonoBehaviour
{
	const float firstDelay = 0.75f, movementDelay = 2.5f;

	[SerializeField]
	private UIGrid grid;

	[SerializeField]
	private DustRewardViewController dustRewardPrefab;

	[SerializeField]
	private FakeBlockReceiver blockReceiver;

	private UICenterOnChild centerScript;

	private int currentIndex = 0;

	private Coroutine currentMovementCoroutine;

	private void Start ()
	{
		centerScript = GetComponent<UICenterOnChild> ();
	}

	public void addReward ( int amount, string reason, string gameAnalyticsItemType ) 
	{
		Game.Instance.Player.addDust ( amount, gameAnalyticsItemType, true );

		var rewardObject = NGUITools.AddChild ( grid.gameObject, dustRewardPrefab.gameObject );

		var controller = rewardObject.GetComponent<DustRewardViewController> ();
		controller.setup ( amount, reason );
	}

	public void startScrolling ()
	{
		// A single reward needs no scrolling and gets no copy.
		if ( grid.GetChildList().Count == 1 )
			return;

		NGUITools.AddChild ( grid.gameObject, grid.GetChild ( 0 ).gameObject );
		grid.Reposition ();

		scrollAfterDelay ( firstDelay );
	}

	void scrollAfterDelay ( float delay = movementDelay )
	{
		currentMovementCoroutine = ParallelProcesses.RunAfterRealDelay ( this, delay, scrollToNext );
	}

	public void scrollToNext ()
	{
		currentIndex ++;

		// The next step is scheduled only while a child remains past the current index.
		if ( currentIndex + 1 < grid.GetChildList().Count )
			scrollAfterDelay ( movementDelay );

		// Looked up after scheduling, so the chain stops at the last child, the first one's copy.
		var t = grid.GetChild ( currentIndex );
		centerScript.CenterOn ( t );


		// The child may be destroyed during the half-second wait, so it is checked for null before
		// its animation plays.
		ParallelProcesses.RunAfterRealDelay ( this, 0.5f, delegate ()
		{
			if ( t == null )
				return;
			
			var controller = t.gameObject.GetComponent<DustRewardViewController> ();

			if ( controller )
				controller.playAnim ( blockReceiver.gameObject );
		} );
	}
}
