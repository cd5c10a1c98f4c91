/*
 * Keeps an established line pinned to both of its worlds and removes it when it is hit or loses
 * sight of them: every update copies the worlds' positions to the end dots and destroys the line
 * if either world sprite is not being rendered. Touching a heart, a teleport or any third world
 * breaks the line with particles and a sound. Deletion marks from other lines are kept as
 * line-and-mark pairs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

class ActiveLineState : LineState
{
	/// <summary>
	/// Default struct equality compares both fields, so Contains and Remove match an entry only
	/// when both the line and the mark are the same.
	/// </summary>
	private struct DeleterElem  
	{
		LineController delObject;
		MarkType delMark;
		public DeleterElem(LineController line , MarkType mark )
		{
			delObject = line;
			delMark = mark;
		}

		public LineController DelObject
		{
			get
			{
				return delObject;
			}
		}

		public MarkType DelMark
		{
			get
			{
				return delMark;
			}
		}
	}


	LineController myLine;
	SpriteRenderer world1Renderer;
	SpriteRenderer world2Renderer;


	public ActiveLineState(LineController myLine)
	{
		this.myLine = myLine;
		// Both worlds must already be set, each with a child named world holding a SpriteRenderer,
		// or these lookups throw.
		world1Renderer = myLine.FirstWorld.transform.Find("world").GetComponent<SpriteRenderer>();
		world2Renderer = myLine.SecondWorld.transform.Find("world").GetComponent<SpriteRenderer>();
	}
	



	
	void destructionOnCollision(Transform collisionObject)
	{
		// Particles appear at the point on the segment closest to the hit object.
		Vector3 spawnPosition = Math3d.ProjectPointOnLineSegment(myLine.DotStart, myLine.DotEnd, collisionObject.transform.position);
		GameObject obj = GameObject.Instantiate(myLine.destructionParticlesLocal , spawnPosition , myLine.transform.rotation);
        CALRIVAN.Game.Instance.SoundPlayer.PlaySound("Sounds/sound/link_break", 1f);
        myLine.DestroySelf();
	}


    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Heart" || coll.gameObject.tag == "Teleport")
        {
            destructionOnCollision(coll.gameObject.transform);
        } else
        {
            if (coll.gameObject.tag == "World")
            {
                var world = coll.gameObject.GetComponent<WorldController>();
                if (world != myLine.FirstWorld && world != myLine.SecondWorld)
                {
                    destructionOnCollision(coll.gameObject.transform);
                }
            }
            
        }
    }

    public void OnTriggerExit2D(Collider2D coll)
	{
		
	}

	public void Update()
	{
		if (myLine.FirstWorld != null) {
			myLine.DotStart = myLine.FirstWorld.getPosition ();
            if (!world1Renderer.isVisible)
            {
                myLine.DestroySelf();
            }


		}

		
		if (myLine.SecondWorld != null) {
			myLine.DotEnd = myLine.SecondWorld.getPosition ();
            if (!world2Renderer.isVisible)
            {
                myLine.DestroySelf();
            }
        }
	}

	public void DestroySelf()
	{
        
		GameObject particles = GameObject.Instantiate (myLine.destructionParticlesMain, myLine.transform.position , myLine.transform.rotation);

        // The particle burst is stretched to half the line's length along x, e.g. length 6 gives
        // an x scale of 3.
        float coef = myLine.Length * 0.5f;

        particles.transform.localScale = new Vector3(coef , 1, 1);

    }


	public LineStateName NowState
	{
		get 
		{
			return LineStateName.active;
		}
	}

	List<DeleterElem> deleters = new System.Collections.Generic.List<DeleterElem> ();

	public void MarkForDeletion(LineController line, MarkType mark)
	{
		var wrapper = new ActiveLineState.DeleterElem (line, mark);
		// A repeated pair is ignored and sends no signal, while the removal below signals even
		// when nothing was removed.
		if (deleters.Contains (wrapper)) {
			return;
		}
		deleters.Add (wrapper);

		myLine.SendMarkedForCreationSignal();
	}
	public void UnMarkForDeletion(LineController line, MarkType mark)
	{
		deleters.Remove (new ActiveLineState.DeleterElem (line, mark));
		myLine.SendMarkedForCreationSignal();
	}
	public bool IsMarkedForDeletion
	{
		get
		{
			// The line also counts as marked while any counted collided line exists, regardless of
			// the mark list.
			return deleters.Count > 0 || myLine.CountedCollidedLines.Count > 0;
		}
	}
}
