using UnityEngine;

// A connection between two map nodes.
public class MapConnectionBehaviour : MonoBehaviour
{
	public MapNodeController from;
	public MapNodeController to;
	public bool isPerfectConnection;
}
