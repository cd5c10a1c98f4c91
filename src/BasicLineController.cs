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

	protected virtual void Awake() { }
	protected virtual void Update() { }
	public virtual void DestroySelf() { }
}
