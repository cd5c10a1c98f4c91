using UnityEngine;

public class TutorialHandController : MonoBehaviour
{
	public void hide() { }
	public void showAt(Vector3 position, float time) { }
	public void MoveToNguiPosition(Vector3 position, float time) { }
	public void touch() { }
	public void release() { }
}
