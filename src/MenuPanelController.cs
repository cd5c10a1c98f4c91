using UnityEngine;

public enum MenuType { None, Pause, GameOver, Victory, GameComplete }

// A menu panel: plays its tweens in and out.
public class MenuPanelController : MonoBehaviour
{
	public void playAnimForward()
	{
		foreach (UITweener t in GetComponents<UITweener>())
			t.PlayForward();
	}

	public void playAnimBack()
	{
		foreach (UITweener t in GetComponents<UITweener>())
			t.PlayReverse();
	}
}
