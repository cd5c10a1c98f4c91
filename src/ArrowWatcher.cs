using System.Collections.Generic;
using UnityEngine;

namespace Level
{
	// Places the swarms' arrows on the screen's edge, apart from each other.
	public class ArrowWatcher
	{
		private const float minDistance = 1f;
		private readonly List<Transform> arrows = new List<Transform>();

		// Where the way from -> to enters the camera's view shrunk by margin; from itself when already inside.
		public static Vector2 GetScreenIntersectingPosition(Vector2 from, Vector2 to, float margin)
		{
			Camera cam = Camera.main;
			Vector2 p = from - (Vector2)cam.transform.position, d = to - from;
			Vector2 half = new Vector2(cam.orthographicSize * cam.aspect - margin, cam.orthographicSize - margin);
			float t = 0;
			for (int i = 0; i < 2; i++)
				if (Mathf.Abs(p[i]) > half[i] && d[i] != 0)
					t = Mathf.Max(t, (Mathf.Sign(p[i]) * half[i] - p[i]) / d[i]);
			return from + t * d;
		}

		public void AddArrow(Transform arrow)
		{
			arrows.Add(arrow);
		}

		public Vector3 GetNewPositionForArrow(Transform arrow)
		{
			Vector3 pos = arrow.position;
			foreach (Transform other in arrows)
			{
				if (other == arrow || !other || !other.gameObject.activeSelf)
					continue;
				Vector3 away = pos - other.position;
				if (away.magnitude < minDistance)
					pos = other.position + minDistance * away.normalized;
			}
			return pos;
		}
	}
}
