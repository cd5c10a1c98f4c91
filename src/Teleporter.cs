using UnityEngine;

public class Teleporter : MonoBehaviour
{
	public void ProcessSwarm(EnemySwarmController swarm) { }
	public EnemyTarget TargetPositionForEnemy(EnemyController enemy) { return null; }
}
