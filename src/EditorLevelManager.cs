/*
 * Scales the object named background_level1 to 0.55 in X and Y when it starts, in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorLevelManager : MonoBehaviour
{
	public EditorLevelManager()
	{
	}

	private void Start()
	{
		GameObject.Find("background_level1").transform.localScale = new Vector3(0.55f, 0.55f, 1f);
	}

	private void Update()
	{
	}
}
