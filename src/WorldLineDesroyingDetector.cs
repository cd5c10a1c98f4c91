/*
 * Tutorial base that follows line destruction in the given world and lets subclasses react by
 * overriding onLineDestroyed.
 */
using UnityEngine;

public class WorldLineDesroyingDetector : TutorialControllerBase
{
	[SerializeField] WorldController world;
	
	// Use this for initialization
	void Start () {

		world.OnLineDestruction += onLineDestroyed;
	}

	void OnDestroy () {

		world.OnLineDestruction -= onLineDestroyed;
	}

	protected virtual void onLineDestroyed()
	{
	}
}
