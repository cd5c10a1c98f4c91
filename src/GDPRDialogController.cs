using System;
using UnityEngine;

// The consent dialog shown before the title loads.
public class GDPRDialogController : MonoBehaviour
{
	public void Show(Action onDone) { }
}
