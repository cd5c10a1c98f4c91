using UnityEngine;

public enum MenuType { None, Pause, GameOver, Victory, GameComplete }

public class MenuPanelController : MonoBehaviour
{
	public void playAnimForward() { }
	public void playAnimBack() { }
}
