/*
 * Shared base of the creating line states: it tracks triggers overlapping the line, namely
 * enemies, hearts or teleports, and worlds, and from them decides whether the line would be
 * rejected. The copy constructor lets a later creating state take over that tracking. When
 * creation ends, the line is either destroyed because it matches a line it overlaps or is turned
 * active, destroying overlapping lines and damaging overlapped enemies on the way.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

abstract class CreatingLineState 
{
    protected LineController myLine;
    /// <summary>
    /// Number of heart or teleport colliders overlapping right now; each enter is paired with a
    /// decrement on exit.
    /// </summary>
    int obstaclesCollide = 0;
	/// <summary>
	/// An enemy may be listed more than once, and each exit removes one entry.
	/// </summary>
	List<EnemyController> toDeleteEnemies = new List<EnemyController> ();
	List<WorldController> collidedWorlds = new List<WorldController>();


    protected CreatingLineState(LineController myLine)
    {
        this.myLine = myLine;
    }

	protected CreatingLineState(CreatingLineState previous)
	{
		myLine = previous.myLine;
		// The lists are copied, so the new state's tracking does not share them with the previous
		// state.
		toDeleteEnemies = new List<EnemyController>(previous.toDeleteEnemies);
        obstaclesCollide = previous.obstaclesCollide;
        collidedWorlds = new List<WorldController>(previous.collidedWorlds);
    }

	


	public void OnTriggerEnter2D(Collider2D coll) 
	{
		if (coll.gameObject.tag == "Enemy") 
		{
			toDeleteEnemies.Add(coll.gameObject.GetComponent<EnemyController>());
		}

		if (coll.gameObject.tag == "Heart" || coll.gameObject.tag == "Teleport") 
		{
			obstaclesCollide++;
			myLine.SendMarkedForCreationSignal();

		}

		if (coll.gameObject.tag == "World")
		{
			
			var world = coll.gameObject.GetComponent<WorldController>();
			
			// A planet is listed once for each of its colliders that enters, so it stays listed
			// until the last of them exits.
			collidedWorlds.Add(world);

			myLine.SendMarkedForCreationSignal();
			
            
		}
	}
	public void OnTriggerExit2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Enemy") 
		{
			toDeleteEnemies.Remove(coll.gameObject.GetComponent<EnemyController>());
		}
		if (coll.gameObject.tag == "Heart" || coll.gameObject.tag == "Teleport") 
		{
			obstaclesCollide--;
			myLine.SendMarkedForCreationSignal();

		}



		if (coll.gameObject.tag == "World") {
			var world = coll.gameObject.GetComponent<WorldController>();
            collidedWorlds.Remove(world);
            myLine.SendMarkedForCreationSignal();
        }
	}

	public void DestroySelf()
	{
		

	}

	protected void TurnToActiveState()
	{
        CALRIVAN.Game.Instance.getManager().playSoundEnd();
        // The loop runs over a copy because destroying a line may change the collection being
        // enumerated.
        List<LineController> linesTmp = new List<LineController>(myLine.CountedCollidedLines);
        foreach(LineController line in linesTmp)
		{
			if (!myLine.IsLineIgnoredInCollision (line)) {
				line.DestroySelf ();
			}
		}

		List<EnemyController> toDelTmp = new List<EnemyController> (toDeleteEnemies);
		foreach (EnemyController enemy in toDelTmp)
		{
            // Skips entries whose enemy object has already been destroyed.
            if (enemy == null)
                continue;

			enemy.causeDamage (1 , myLine);
		}

		CALRIVAN.Game.Instance.LevelManager.LineTimeCreator.AddLineCreation(myLine);


        myLine.State = new ActiveLineState (myLine);
		DestroySelf ();
	}


    public void CheckForSimilarityAndTurnToActive()
    {
        foreach(LineController cl in myLine.CountedCollidedLines)
        {
            // A single similar overlapping line is enough to discard this new line instead of
            // activating it.
            if (LineController.isSimilar(cl , myLine))
            {
                myLine.DestroySelf();
                return;
            }      
        }
        this.TurnToActiveState();

    }

    protected virtual bool IsWorldIgnored(WorldController world)
    {
		if (world == myLine.FirstWorld || world == myLine.SecondWorld) {
			return true;
		}
        return false;
    }
        

    private bool CheckCollidedWorlds
    {
        get
        {
            foreach (WorldController collidedElem in collidedWorlds)
            {
				// True as soon as one overlapped world is not ignored, that is, not one of the
				// line's own worlds or another world a subclass ignores.
				if (!IsWorldIgnored(collidedElem))
                {
                    return true;
                }
            }
            return false;
        }
    }


    private bool CollidingWithBeingCreated
    {
        get
        {
            bool retVal = false;
            foreach (LineController line in myLine.CountedCollidedLines)
            {
                if (line.State.NowState == LineStateName.creation)
                {
                    retVal = true;
                }
            }
            return retVal;
        }
    }

    public bool IsMarkedForDeletion
	{
		get
		{
			// Example: a line crossing one heart has obstaclesCollide at 1 and is marked even with
			// no other overlap.
			if (obstaclesCollide > 0 || CheckCollidedWorlds || CollidingWithBeingCreated) 
			{
				return true;
			}
			return false;
		}
	}

	public LineStateName NowState
	{
		get 
		{
			return LineStateName.creation;
		}
	}

	

}
