using UnityEngine;

public class PauseSwitcherController : MonoBehaviour
{
	public bool MenuPanelMoved { get; }

	public void playToggle() { }
}
