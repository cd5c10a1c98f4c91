/*
 * Keeps a map connection's sprites in line with the two nodes it joins, in the editor as well as
 * in play. Awake caches the sibling MapConnectionBehaviour and the first child UISprite, then
 * setup picks gold or white sprites from the target node's type. While both ends are set and the
 * code runs in the editor, Update resizes, rotates and renames the object each frame, and
 * LateUpdate places it between the nodes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorMapConnectionBehaviour : MonoBehaviour
{
	private MapConnectionBehaviour connection;

	/// <summary>
	/// First UISprite found on this object or its children; it gets the same sprite name and width
	/// as sliderForground.
	/// </summary>
	private UISprite inactiveSprite;

	[SerializeField]
	private UISprite sliderForground;

	public EditorMapConnectionBehaviour()
	{
	}

	private void Awake()
	{
		connection = GetComponent<MapConnectionBehaviour>();
		inactiveSprite = GetComponentInChildren<UISprite>();
		// setup runs only here, so a later change of the target node's type shows only after setup
		// is called again.
		setup();
	}

	public void setup()
	{
		// With either end unset, neither the perfect flag nor the sprites change.
		if (connection.from != null && connection.to != null)
		{
			if (connection.to.mapNodeType == MapNodeType.ConnectedPerfectLock)
			{
				connection.isPerfectConnection = true;
				inactiveSprite.spriteName = "connector_gold";
				inactiveSprite.MarkAsChanged();
				sliderForground.spriteName = "connector_gold";
				sliderForground.MarkAsChanged();
			}
			else
			{
				connection.isPerfectConnection = false;
				inactiveSprite.spriteName = "connector_white";
				inactiveSprite.MarkAsChanged();
				sliderForground.spriteName = "connector_white";
				sliderForground.MarkAsChanged();
			}
		}
	}

	private void Update()
	{
		if (Application.isEditor && connection.from != null && connection.to != null)
		{
			updateSize();
			updateRotation();
			updateName();
		}
	}

	private void LateUpdate()
	{
		if (Application.isEditor && connection.from != null && connection.to != null)
		{
			// Setting the position in LateUpdate means the midpoint uses node positions after
			// every Update of this frame has run.
			updatePosition();
		}
	}

	private void updateName()
	{
		gameObject.name = connection.from.gameObject.name + " -> " + connection.to.gameObject.name;
	}

	private void updatePosition()
	{
		// Midpoint in world space; nodes at (0,0,0) and (4,2,0) give (2,1,0).
		Vector3 position = (connection.from.transform.position + connection.to.transform.position) / 2f;
		transform.position = position;
	}

	private void updateSize()
	{
		// Width is the 2D distance between the nodes' local positions, truncated to an int; nodes
		// 3 apart on X and 4 apart on Y give 5.
		int width = (int)Vector2.Distance(connection.from.transform.localPosition, connection.to.transform.localPosition);
		inactiveSprite.width = width;
		sliderForground.width = width;
	}

	private void updateRotation()
	{
		Vector3 direction = connection.to.transform.localPosition - connection.from.transform.localPosition;
		// A node straight above gives 90.
		float z = Mathf.Rad2Deg * Mathf.Atan2(direction.y, direction.x);
		transform.eulerAngles = new Vector3(0f, 0f, z);
	}
}
