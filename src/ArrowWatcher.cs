using UnityEngine;

namespace Level
{
	public class ArrowWatcher
	{
		public static Vector2 GetScreenIntersectingPosition(Vector2 from, Vector2 to, float margin) { return default; }
		public void AddArrow(Transform arrow) { }
		public Vector3 GetNewPositionForArrow(Transform arrow) { return default; }
	}
}
