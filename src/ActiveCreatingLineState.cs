/*
 * Drives a line while the player drags its free end: each update converts the touch's screen
 * position to world space, moves the end dot there and attaches it to the nearest other world
 * whose magnet radius contains it. When the touch lifts, the line either snaps to a world it
 * touched moments earlier or destroys itself, then waits a few updates before raising
 * OnTurningToActiveState.
 */
using UnityEngine;

class ActiveCreatingLineState : CreatingLineState , LineState
{
	public delegate void TurningToActiveState();


	public event TurningToActiveState OnTurningToActiveState;
	InputHelp.ITouch touch;
	/// <summary>
	/// Grace window in seconds: a world remembered at 2.00 s still catches a release at 2.25 s, but
	/// not one at 2.35 s.
	/// </summary>
	const float rememberMaxTime = 0.3f;
	const int updatesToWait = 5;
	WorldController rememberedWorld;
	float rememberedTime;

	/// <summary>
	/// -1 means the touch is still followed; release sets it to 5, each later update lowers it by
	/// one, and the event fires on every update where it is 0, first on the sixth update after
	/// release, since nothing changes it after that.
	/// </summary>
	int endingCounter = -1;
	public ActiveCreatingLineState (LineController myLine , InputHelp.ITouch touch) : base(myLine)
	{
		this.touch = touch;
	}

	void RememberWorld(WorldController world)
	{
		rememberedWorld = world;
		rememberedTime = Time.time;
	}

	void CheckEndWithWorlds()
	{
		WorldController maybeFitWorld = FindBestWorld ();
		if (myLine.SecondWorld == maybeFitWorld)
		{
			return;
		}
		if (maybeFitWorld != null)
		{
			RememberWorld (maybeFitWorld);
		}
		myLine.SecondWorld = maybeFitWorld;
	}

	void UpdatePositionFromTouch()
	{
		var pos = (Vector3)touch.Position;
		var worldPos = Camera.main.ScreenToWorldPoint(pos);
		myLine.DotEnd = (Vector2)worldPos;
		CheckEndWithWorlds ();
	}

	bool WorldInReach(WorldController world)
	{
		var posWorld = world.getPosition ();
		return (myLine.DotEnd - posWorld).magnitude < world.magnetingRadius;
	}

	/// <summary>
	/// Strict &lt; keeps the first world found when distances are equal; the result is null when no
	/// world other than FirstWorld has the end dot inside its radius.
	/// </summary>
	WorldController FindBestWorld()
	{
		float minDist = float.MaxValue;
		WorldController bestWorld = null;

		foreach (WorldController world in myLine.Worlds) {
			if (world != myLine.FirstWorld && WorldInReach (world)) {
				float thisDist = (myLine.DotEnd - world.getPosition ()).magnitude;
				if (thisDist < minDist) {
					minDist = thisDist;
					bestWorld = world;
				}
			}
		}

		return bestWorld;
	}


	void TryToSetPosByWorld()
	{
		if (myLine.FirstWorld != null) {
			myLine.DotStart = myLine.FirstWorld.getPosition ();
		}

		if (myLine.SecondWorld != null) {
			myLine.DotEnd = myLine.SecondWorld.getPosition ();
		}


		
	}


	public void TouchEndingLogic()
	{
		// A world that was left just before release still counts as the target.
		if (myLine.SecondWorld == null && rememberedWorld != null && Time.time - rememberedTime < rememberMaxTime)
		{
			
			myLine.SecondWorld = rememberedWorld;
		}

		if (myLine.SecondWorld == null)
		{
			myLine.DestroySelf();
		}


	}

	protected override bool IsWorldIgnored(WorldController world)
	{
		if (base.IsWorldIgnored(world) || world == rememberedWorld)
		{
			return true;
		}
		return false;
	}


	public void Update()
	{
		
		if (endingCounter >= 0)
		{
			if (endingCounter == 0 ){
				if (OnTurningToActiveState != null)
				{
					OnTurningToActiveState.Invoke();
				}
			}else
			{
				endingCounter--;
			}
		}
		else
		{
			

			if (touch.Active)
			{
				UpdatePositionFromTouch();
			}

			if (touch.StoppedThisFrame)
			{
				endingCounter = updatesToWait;
				TouchEndingLogic();
				return;
			}
		}
		TryToSetPosByWorld();

		
	}

	

}
