/*
 * Reacts to the player's not-enough-keys event once Init has subscribed to it. After the first
 * time it opens the keys-not-enough dialog. The first time it marks the tutorial as shown and runs
 * a chain of dialogs: a message, a dust reward, then a keys purchase dialog. In that dialog the
 * close button and video option stay off until the dust option is pressed.
 */
using HG;
using SA.Pattern;

public class KeysUIManager : NonMonoSingleton<KeysUIManager>
{
	public KeysUIManager()
	{
	}

	public void Init()
	{
		// Each call adds another subscription, so calling Init twice runs the handler twice per
		// event.
		Game.Instance.Player.OnNotEnoughKeys += OnNotEnoughKeys;
	}

	void OnNotEnoughKeys()
	{
		if (Game.Instance.Player.ShowedKeysTutorial)
		{
			DialogsManager.CreateKeysNotEnoughDialog();
		}
		else
		{
			// The flag is set before the tutorial opens, so an event during the tutorial takes the
			// plain dialog path.
			Game.Instance.Player.ShowedKeysTutorial = true;
			ShowKeysTutorial();
		}
	}

	private void ShowKeysTutorial()
	{
		var simpleDialogOneButton = DialogsManager.CreateSimpleDialogOneButton("not_enough_keys", "ok",
			(dialog1) =>
			{
				DialogsManager.CreateKeysTutorialDustReward(
					delegate {
						var dialog = DialogsManager.CreateKeysPurchaseDialog();
						dialog.SetCloseButtonEnabled(false);
						var purchaseController = dialog.GetComponentInChildren<KeysPurchaseController>();
						purchaseController.DisableVideoButton();
						purchaseController.PlayPurchaseAnimation();
						purchaseController.GetWithDustPressed += () =>
						{
							purchaseController.StopPurchaseAnimation();
							dialog.SetCloseButtonEnabled(true);
							// After the dust option is pressed, the close button returns and the
							// dialog closes itself 3 s of real time later.
							ParallelProcesses.RunAfterRealDelay(dialog, 3f, () =>
							{
								dialog.Close();
							});
						};
					}
				);
			}
		);

		simpleDialogOneButton.GetComponentInChildren<TwoButtonsController>().SetText("keys_reason");
	}
}
