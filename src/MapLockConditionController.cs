using UnityEngine;

// One unlock condition of a galaxy with its check mark.
public class MapLockConditionController : MonoBehaviour
{
	public void hide() { }
	public void setCheck(bool value) { }
}
