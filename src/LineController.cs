using System.Collections.Generic;
using UnityEngine;

// A link between two planets; its LineState does the work.
public class LineController : BasicLineController
{
	public GameObject destructionParticlesLocal;
	public GameObject destructionParticlesMain;

	public LineState State { get; set; }
	public LineStateName CurrentState { get { return State.NowState; } }
	public WorldController FirstWorld { get; protected set; }
	public WorldController SecondWorld { get; set; }
	public IEnumerable<WorldController> Worlds { get { return new List<WorldController>(); } }
	public List<LineController> CountedCollidedLines { get; } = new List<LineController>();
	public float Length { get { return 0; } }

	public static bool isSimilar(LineController a, LineController b) { return false; }
	public bool IsLineIgnoredInCollision(LineController line) { return false; }
	public void SendMarkedForCreationSignal() { }
	public virtual void InitFromWorld(Vector2 start, WorldController worldIn) { }
	protected void logicUpdate() { }
	protected void OnTriggerEnter2D(Collider2D coll) { }
}
