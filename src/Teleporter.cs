using UnityEngine;

// A gate: an enemy that reaches it comes out at its exit and flies on to the exit's target.
public class Teleporter : MonoBehaviour
{
	[SerializeField]
	private Transform exit;
	[SerializeField]
	private GameObject exitTarget;

	// A plain gate leaves the swarm as it is.
	public void ProcessSwarm(EnemySwarmController swarm) { }

	public EnemyTarget TargetPositionForEnemy(EnemyController enemy)
	{
		EnemyTarget target = new EnemyTarget { position = () => transform.position };
		target.action = e =>
		{
			Vector3 at = e.PositionCalculated;
			e.PositionCalculated = exit.position;
			e.Target = EnemySwarmController.GetTargetPositionForEnemyAndTarget(e, exitTarget);
			HG.Game.Instance.TimeManager.RememberAction(new ReversingTimeAction(() =>
			{
				e.PositionCalculated = at;
				e.Target = target;
			}));
		};
		return target;
	}
}
