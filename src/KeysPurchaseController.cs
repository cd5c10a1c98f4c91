using System;
using HG;
using UnityEngine;

// The keys purchase dialog's body: keys for dust, or for a rewarded video.
public class KeysPurchaseController : MonoBehaviour
{
	[SerializeField] GameObject videoButton;
	[SerializeField] UITweener purchaseAnimation;
	AppodealController ads;

	public event Action GetWithDustPressed = delegate { };

	public void DisableVideoButton() { videoButton.SetActive(false); }
	public void PlayPurchaseAnimation() { purchaseAnimation.PlayForward(); }
	public void StopPurchaseAnimation() { purchaseAnimation.PlayReverse(); }

	// The dust button's OnClick target.
	public void OnDustPressed()
	{
		var player = Game.Instance.Player;
		if (player.DustAmount < Game.Balance.keysForPurchaseDustPrice)
			return;
		player.subtractDust(Game.Balance.keysForPurchaseDustPrice, "keys");
		player.AddKeys(Game.Balance.keysForPurchaseAmount, true, "dust");
		GetWithDustPressed();
	}

	// The video button's OnClick target: no video closes this dialog, and the error dialog reopens it.
	public void OnVideoPressed()
	{
		ads = Game.Instance.AppodealController;
		ads.OnVideoFinished -= OnVideoFinished;
		ads.OnVideoFinished += OnVideoFinished;
		ads.ShowRewardedVideoChecked(GetComponentInParent<BaseDialogController>(), () => DialogsManager.CreateKeysPurchaseDialog());
	}

	void OnVideoFinished()
	{
		Game.Instance.Player.AddKeys(Game.Balance.keysPerVideo, true, "video");
	}

	void OnDestroy()
	{
		if (ads)
			ads.OnVideoFinished -= OnVideoFinished;
	}
}
