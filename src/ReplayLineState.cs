/*
 * Replay state: it ignores triggers, never reports deletion marks, and only keeps the end dots on
 * whichever worlds are set.
 */
using UnityEngine;

class ReplayLineState : LineState
{
	LineController myLine;
	public ReplayLineState(LineController myLine)
	{
		this.myLine = myLine;
	}


	

	public void OnTriggerEnter2D(Collider2D coll)
	{

	}
	public void OnTriggerExit2D(Collider2D coll)
	{

	}
	
	public void Update()
	{
		if (myLine.FirstWorld != null) {
			myLine.DotStart = myLine.FirstWorld.getPosition ();
		}


		if (myLine.SecondWorld != null) {
			myLine.DotEnd = myLine.SecondWorld.getPosition ();
		}
	}

	public LineStateName NowState
	{
		get 
		{
			return LineStateName.replay;
		}
	}
	/// <summary>
	/// Explicit implementation, reachable only through a LineState reference.
	/// </summary>
	bool LineState.IsMarkedForDeletion{
		get
		{
			return false;
		}
	}

    public void DestroySelf()
    {
    }
}
