using System;
using System.Collections.Generic;
using UnityEngine;

// A planet that links join.
public class WorldController : MonoBehaviour
{
	public float magnetingRadius;
	public int WorldIdOnLevel;
	public event Action OnLineDestruction = delegate { };

	public LineController MyAnyActiveLine { get { return null; } }

	public Vector2 getPosition() { return transform.position; }
	public List<LineController> LinesInState(LineStateName state) { return new List<LineController>(); }
}
