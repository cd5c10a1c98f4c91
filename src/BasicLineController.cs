using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

// A line drawn from DotStart to DotEnd.
public class BasicLineController : MonoBehaviour
{
	[SerializeField]
	protected Material lineMaterial;
	[SerializeField]
	protected float widthLine;

	protected VectorLine line { get; set; }
	public Vector2 DotStart { get; set; }
	public Vector2 DotEnd { get; set; }

	protected virtual void Awake()
	{
		line = new VectorLine(name, new List<Vector3> { Vector3.zero, Vector3.zero }, lineMaterial.mainTexture, widthLine);
		line.material = lineMaterial;
	}

	protected virtual void Update()
	{
		line.points3[0] = DotStart;
		line.points3[1] = DotEnd;
		line.Draw3D();
	}

	public virtual void DestroySelf()
	{
		Destroy(gameObject);
	}
}
