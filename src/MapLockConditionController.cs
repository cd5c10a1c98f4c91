using UnityEngine;

// One unlock condition of a galaxy with its check mark.
public class MapLockConditionController : MonoBehaviour
{
	[SerializeField]
	private GameObject checkMark;

	public void hide()
	{
		gameObject.SetActive(false);
	}

	public void setCheck(bool value)
	{
		checkMark.SetActive(value);
	}
}
