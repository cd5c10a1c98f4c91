using UnityEngine;

public class WorldDeactivatorData : MonoBehaviour
{
	public float maxDeactivatedValue;
	public float baseValue;
}
