// Stand-in for Vectrosity's VectorLine (not the vendor's code).
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		public List<Vector3> points3;
		public float lineWidth;
		public Color color = Color.white;
		public Material material;

		public VectorLine(string name, List<Vector3> points, Texture texture, float width)
		{
			points3 = points;
			lineWidth = width;
		}

		public void SetColor(Color color) { this.color = color; }
		public void SetWidth(float width) { lineWidth = width; }
		/// <summary>
		/// Draws nothing here, where Vectrosity renders the line.
		/// </summary>
		public void Draw3D() { }

		// Catmull-Rom through p; keeps the line's point count, else 10 points a span.
		public void MakeSpline(Vector3[] p)
		{
			int n = p.Length, m = points3.Count > 1 ? points3.Count : (n - 1) * 10 + 1;
			points3.Clear();
			if (n < 2) { points3.AddRange(p); return; }
			for (int i = 0; i < m; i++)
			{
				float u = i * (n - 1f) / (m - 1);
				int s = Mathf.Min((int)u, n - 2);
				float t = u - s;
				Vector3 a = p[Mathf.Max(s - 1, 0)], b = p[s], c = p[s + 1], d = p[Mathf.Min(s + 2, n - 1)];
				points3.Add(0.5f * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * t * t + (3 * b - a - 3 * c + d) * t * t * t));
			}
		}
	}
}
