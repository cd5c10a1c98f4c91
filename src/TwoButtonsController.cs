using UnityEngine;

// A dialog body with a text and buttons.
public class TwoButtonsController : MonoBehaviour
{
	public void SetText(string tag) { }
}
