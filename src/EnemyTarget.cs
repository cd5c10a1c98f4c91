using System;
using UnityEngine;

public class EnemyTarget
{
	public Func<Vector3> position { get; set; }
	public Action<EnemyController> action { get; set; }
	public Action<EnemyController> afterHalfwayAction { get; set; }
	public float distanceToTarget { get; set; }
	public bool halfwayActionCalled { get; set; }
}
