using System;
using System.Collections.Generic;
using UnityEngine;

// A planet that links join; it is in play from its Start.
public class WorldController : MonoBehaviour
{
	public float magnetingRadius;
	public int WorldIdOnLevel;
	public event Action OnLineDestruction = delegate { };

	public LineController MyAnyActiveLine
	{
		get
		{
			List<LineController> lines = LinesInState(LineStateName.active);
			return lines.Count > 0 ? lines[0] : null;
		}
	}

	void Start()
	{
		HG.Game.Instance.LevelManager.addWorld(this);
	}

	public Vector2 getPosition() { return transform.position; }

	public List<LineController> LinesInState(LineStateName state)
	{
		return new List<LineController>(FindObjectsOfType<LineController>()).FindAll(l => (l.FirstWorld == this || l.SecondWorld == this) && l.CurrentState == state);
	}

	public void LineDestroyed()
	{
		OnLineDestruction();
	}
}
