using System;
using UnityEngine;

// The consent dialog shown before the title loads: it shows itself and calls back when accepted.
public class GDPRDialogController : MonoBehaviour
{
	Action onDone;

	public void Show(Action onDone)
	{
		this.onDone = onDone;
		gameObject.SetActive(true);
	}

	// The accept button's click.
	public void Accept()
	{
		gameObject.SetActive(false);
		onDone();
	}
}
