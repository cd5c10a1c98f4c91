using UnityEngine;

// The tutorial's hand: fades in, moves, and presses (its TweenScale).
public class TutorialHandController : MonoBehaviour
{
	public void hide()
	{
		gameObject.SetActive(false);
	}

	public void showAt(Vector3 position, float time)
	{
		transform.position = position;
		gameObject.SetActive(true);
		GetComponent<UIWidget>().alpha = 0f;
		TweenAlpha.Begin(gameObject, time, 1f);
	}

	public void MoveToNguiPosition(Vector3 position, float time)
	{
		TweenPosition.Begin(gameObject, time, position, true);
	}

	public void touch()
	{
		GetComponent<TweenScale>().PlayForward();
	}

	public void release()
	{
		GetComponent<TweenScale>().PlayReverse();
	}
}
