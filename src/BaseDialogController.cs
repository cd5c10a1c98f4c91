using UnityEngine;

// A dialog's root: closing and its close button.
public class BaseDialogController : MonoBehaviour
{
	public void Close() { }
	public void SetCloseButtonEnabled(bool enabled) { }
}
