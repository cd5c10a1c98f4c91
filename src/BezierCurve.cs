using UnityEngine;

public class BezierCurve
{
	public BezierCurve(Vector3[] points) { }
	public Vector3 point(float t) { return default; }
	public BezierCurve inverse() { return null; }
}
