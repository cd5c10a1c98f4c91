using UnityEngine;

public class BezierCurve
{
	private readonly Vector3[] points;

	public BezierCurve(Vector3[] points)
	{
		this.points = points;
	}

	// De Casteljau's construction.
	public Vector3 point(float t)
	{
		Vector3[] p = (Vector3[])points.Clone();
		for (int n = p.Length - 1; n > 0; n--)
			for (int i = 0; i < n; i++)
				p[i] = (1 - t) * p[i] + t * p[i + 1];
		return p[0];
	}

	public BezierCurve inverse()
	{
		Vector3[] p = (Vector3[])points.Clone();
		System.Array.Reverse(p);
		return new BezierCurve(p);
	}
}
