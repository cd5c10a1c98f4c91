using System;
using UnityEngine;

// The keys purchase dialog's body.
public class KeysPurchaseController : MonoBehaviour
{
	public event Action GetWithDustPressed;

	public void DisableVideoButton() { }
	public void PlayPurchaseAnimation() { }
	public void StopPurchaseAnimation() { }
}
