// Stand-in for the Unify wiki's Math3d script (not the vendor's code).
using UnityEngine;

public static class Math3d
{
	public static Vector3 ProjectPointOnLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
	{
		var d = linePoint2 - linePoint1;
		float len2 = Vector3.Dot(d, d);
		float t = len2 > 0 ? Mathf.Clamp01(Vector3.Dot(point - linePoint1, d) / len2) : 0;
		return linePoint1 + d * t;
	}
}
