using System.Collections;
using UnityEngine;

// A tutorial shown when the level starts; the first tap ends it.
public class LevelStartTutorialObject : MonoBehaviour
{
	private void OnEnable()
	{
		StartCoroutine(Play());
	}

	private IEnumerator Play()
	{
		yield return null;
		onTutorialStart();
		do
			yield return null;
		while (!Input.GetMouseButtonDown(0));
		onTutorialEnd();
	}

	public virtual void onTutorialStart() { }
	public virtual void onTutorialEnd() { }
}
