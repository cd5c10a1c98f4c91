/*
 * Holds editor-mode state for linking two map nodes, with the endpoints and a pointer position
 * exposed through plain get/set properties. The component runs no logic of its own, since Awake is
 * empty.
 */
using Vectrosity;
using UnityEngine;

[ExecuteInEditMode]
public class LevelLinksCreator : MonoBehaviour
{
	public bool active;

	public GameObject linkPrefab;

	protected VectorLine line;

	[SerializeField]
	private MapNodeController startWorld;

	[SerializeField]
	private MapNodeController endWorld;

	private Vector3 mousePos;

	public Vector3 MousePos
	{
		get
		{
			return mousePos;
		}
		set
		{
			mousePos = value;
		}
	}

	public MapNodeController StartWorld
	{
		get
		{
			return startWorld;
		}
		set
		{
			startWorld = value;
		}
	}

	public MapNodeController EndWorld
	{
		get
		{
			return endWorld;
		}
		set
		{
			endWorld = value;
		}
	}

	private void Awake()
	{
	}
}
