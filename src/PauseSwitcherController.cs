using UnityEngine;

// Moves the menu panel out and back with its tween.
public class PauseSwitcherController : MonoBehaviour
{
	[SerializeField]
	private UITweener panelTween;

	public bool MenuPanelMoved { get; private set; }

	public void playToggle()
	{
		MenuPanelMoved = !MenuPanelMoved;
		if (MenuPanelMoved)
			panelTween.PlayForward();
		else
			panelTween.PlayReverse();
	}
}
