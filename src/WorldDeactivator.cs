/*
 * Takes a world out of play for a while and brings it back once level time passes a deadline.
 * DeactivateWorld pushes the deadline out; only when the world is active does it also remove the
 * world from the level manager, destroy its lines and show the lock. Update reactivates the world
 * after the deadline and otherwise fades the lock.
 */
using UnityEngine;
using System.Collections.Generic;

using CALRIVAN;
using CALRIVAN.Fun;

public class WorldDeactivator : MonoBehaviour
{
	//	unity refs
	[SerializeField]
	private GameObject lockImage;

	//	aux refs
	private WorldController worldController;
	private float endOfDeactivation;
	private float maxDeactiveTime;
	
	private SpriteRenderer crystalSprite;	//	to change colour
	
	private bool active = true;
	
	
	void Start()
	{
		worldController = GetComponent<WorldController>();
		maxDeactiveTime = Data.maxDeactivatedValue;
		
		
		// Uses the first child sprite whose object is named world.
		SpriteRenderer[] childSprites = GetComponentsInChildren<SpriteRenderer>();
		foreach ( SpriteRenderer sr in childSprites )
		{
			if ( sr.gameObject.name == "world" )
			{
				crystalSprite = sr;
				break;
			}
		}
		
		
		//	subscribe to clear visual deactivation when rewinding
		Game.Instance.getManager().OnRewindingBegan += () => 
			{ 
				lockImage.SetActive(false); 
			};
	}
	
	/// <summary>
	/// Read from the lock image's component on every access.
	/// </summary>
	public WorldDeactivatorData Data
	{
		get 
		{ 
			return lockImage.GetComponent<WorldDeactivatorData>(); 
		}
	}
	
	private void AddDeactivationTime( float deactivationTime )
	{
		// A negative remaining time counts as none, and the total is capped at the maximum: with
		// maximum 5, remaining 3 and 4 added, the deadline becomes now plus 5.
		float currentDeactTime = GetCurrentDeactivationTime();
		if ( GetCurrentDeactivationTime() < 0.0f )
			currentDeactTime = 0.0f;
		currentDeactTime += deactivationTime;
		
		endOfDeactivation = Game.Instance.LevelManager.LevelTime +	Mathf.Clamp( currentDeactTime, 
			0.0f, maxDeactiveTime );
	}
	
	private float GetCurrentDeactivationTime()
	{
		return endOfDeactivation - Game.Instance.LevelManager.LevelTime;
	}
	
	public void DeactivateWorld( float deactivationTime )
	{
		AddDeactivationTime( deactivationTime );
		
		// Time is extended even when the world is already inactive; removal and line destruction
		// happen only on the change from active.
		if ( active == false )
			return;
		
		Game.Instance.LevelManager.removeWorld( worldController );
		
		if ( worldController.MyAnyActiveLine != null )
			worldController.MyAnyActiveLine.DestroySelf();
		
		List<LineController> activeLines = worldController.LinesInState
			( LineStateName.creation );
		
		if ( activeLines.Count > 0 )
		{
			foreach ( LineController lc in activeLines )
				lc.DestroySelf();
		}
		
		VisibleDeactivate();
		active = false;
	}
	
	
	//	aux
	private void VisibleDeactivate()
	{
		lockImage.SetActive(true);
		DeactivateCrystalVisual();
		Game.Instance.TimeManager.RememberAction(new ReversingTimeAction( ActivateCrystalVisual ));
	}
	
	private void DeactivateCrystalVisual()
	{
		crystalSprite.color = Color.white.WithShift( 0.3f );
	}
	
	private void ActivateCrystalVisual()
	{
		crystalSprite.color = Color.white;
	}
	
	public void Activate()
	{
		Game.Instance.LevelManager.addWorld( worldController );
		VisibleActivate();
		active = true;
	}
	
	//	visuals
	private void VisibleActivate()
	{
		lockImage.SetActive(false);
		ActivateCrystalVisual();
		Game.Instance.TimeManager.RememberAction(new ReversingTimeAction( DeactivateCrystalVisual ));
	}
	
	void Update()
	{
		if ( Game.Instance.LevelManager.LevelTime > endOfDeactivation && active == false )
		{
			Activate();
		}
		
		if ( active == false )
		{
			VisibleUpdate();
		}
		

	}
	
	
	private void VisibleUpdate()
	{
		// Share of the maximum still to run, so 2.5 of 5 gives a cutoff of 0.5.
		float newCutoff = Mathf.Clamp01( GetCurrentDeactivationTime() / maxDeactiveTime );
		
		lockImage
			.GetComponent<Renderer>()
				.material.SetFloat( "_AlphaCutoff", newCutoff ); 
	}
}
