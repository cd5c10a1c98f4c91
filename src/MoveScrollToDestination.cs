using System;
using UnityEngine;

// Springs the map's scroll view along x until the destination is at the camera's centre.
public class MoveScrollToDestination : MonoBehaviour
{
	public event Action OnSpringFinished = delegate { };
	[SerializeField]
	private float strength = 8f;
	Vector3 target;
	bool moving;

	protected void MoveToDestination(Vector3 destination)
	{
		target = transform.position + new Vector3(UICamera.mainCamera.transform.position.x - destination.x, 0, 0);
		moving = true;
	}

	void Update()
	{
		if (!moving)
			return;
		transform.position = Vector3.Lerp(transform.position, target, Mathf.Min(1f, strength * Time.unscaledDeltaTime));
		if ((transform.position - target).sqrMagnitude < 1e-4f)
		{
			transform.position = target;
			moving = false;
			OnSpringFinished();
		}
	}
}
