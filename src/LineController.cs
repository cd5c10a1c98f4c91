using System.Collections.Generic;
using UnityEngine;

// A link between two planets; its LineState does the work. Its collider lies along it.
public class LineController : BasicLineController
{
	public GameObject destructionParticlesLocal;
	public GameObject destructionParticlesMain;

	public LineState State { get; set; }
	public LineStateName CurrentState { get { return State.NowState; } }
	public WorldController FirstWorld { get; protected set; }
	public WorldController SecondWorld { get; set; }
	public IEnumerable<WorldController> Worlds { get { return HG.Game.Instance.LevelManager.Worlds; } }
	public List<LineController> CountedCollidedLines { get; } = new List<LineController>();
	public float Length { get { return (DotEnd - DotStart).magnitude; } }

	// Links joining the same two planets.
	public static bool isSimilar(LineController a, LineController b)
	{
		return a.FirstWorld == b.FirstWorld && a.SecondWorld == b.SecondWorld || a.FirstWorld == b.SecondWorld && a.SecondWorld == b.FirstWorld;
	}

	// Links meeting at a planet do not cross.
	public bool IsLineIgnoredInCollision(LineController line)
	{
		return line.FirstWorld == FirstWorld || line.FirstWorld == SecondWorld || line.SecondWorld == FirstWorld || line.SecondWorld == SecondWorld;
	}

	// Shows whether the link is marked: a new one would not be placed, a placed one would be destroyed.
	public void SendMarkedForCreationSignal()
	{
		line.SetColor(State.IsMarkedForDeletion ? Color.red : Color.white);
	}

	public virtual void InitFromWorld(Vector2 start, WorldController worldIn)
	{
		FirstWorld = worldIn;
		DotStart = DotEnd = start;
		transform.position = start;
	}

	protected void logicUpdate()
	{
		State.Update();
		Vector2 dir = DotEnd - DotStart;
		transform.position = 0.5f * (DotStart + DotEnd);
		transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		box.size = new Vector2(Length, box.size.y);
	}

	// A placed link that breaks ends its chain and tells its planets.
	public override void DestroySelf()
	{
		State.DestroySelf();
		if (CurrentState == LineStateName.active && HG.Game.Instance.LevelManager.LineTimeCreator.RemoveLine(this))
		{
			FirstWorld.LineDestroyed();
			SecondWorld.LineDestroyed();
		}
		base.DestroySelf();
	}

	protected void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Line")
		{
			CountedCollidedLines.Add(coll.GetComponent<LineController>());
			SendMarkedForCreationSignal();
		}
		State.OnTriggerEnter2D(coll);
	}

	protected void OnTriggerExit2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Line")
		{
			CountedCollidedLines.Remove(coll.GetComponent<LineController>());
			SendMarkedForCreationSignal();
		}
		State.OnTriggerExit2D(coll);
	}
}
