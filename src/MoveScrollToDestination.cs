using System;
using UnityEngine;

// Springs the map's scroll view to a destination.
public class MoveScrollToDestination : MonoBehaviour
{
	public event Action OnSpringFinished;

	protected void MoveToDestination(Vector3 destination) { }
}
