using System;
using HG;
using UnityEngine;

// Creates the dialogs from their prefabs (Resources "Prefabs/Dialogs/<name>") under the UI root.
public static class DialogsManager
{
	static GameObject Create(string name)
	{
		return NGUITools.AddChild(GetUIRoot().gameObject, (GameObject)Resources.Load("Prefabs/Dialogs/" + name));
	}

	public static void CreateAchievementList(Action onClose)
	{
		var dialog = Create("AchievementList");
		dialog.GetComponent<BaseDialogController>().onClose = onClose;
		var grid = dialog.GetComponentInChildren<UIGrid>();
		var row = (GameObject)Resources.Load("Prefabs/Achievements/AchievmentContainer_Child");
		foreach (var achievement in Game.Instance.Achievements.GetAll())
			NGUITools.AddChild(grid.gameObject, row).GetComponent<AchievementViewController>().Setup(achievement, true);
		grid.Reposition();
	}

	// The purchase dialog under the title "not_enough_keys".
	public static void CreateKeysNotEnoughDialog()
	{
		CreateKeysPurchaseDialog().SetTitle("not_enough_keys");
	}

	public static BaseDialogController CreateKeysPurchaseDialog()
	{
		return Create("KeysPurchase").GetComponent<BaseDialogController>();
	}

	// The keys tutorial's gift: the dust price of one keys purchase, credited when taken.
	public static void CreateKeysTutorialDustReward(Action onFinish)
	{
		var dialog = CreateSimpleDialogOneButton(String.Empty, "ok", delegate
		{
			Game.Instance.Player.addDust(Game.Balance.keysTutorialDustReward, "keysTutorial");
			onFinish();
		});
		dialog.GetComponentInChildren<TwoButtonsController>().SetText("keys_tutorial_dust");
	}

	// titleTag heads the dialog; its button closes it, then runs onButton.
	public static BaseDialogController CreateSimpleDialogOneButton(string titleTag, string buttonTag, Action<BaseDialogController> onButton)
	{
		var dialog = Create("SimpleDialogOneButton").GetComponent<BaseDialogController>();
		dialog.SetTitle(titleTag);
		dialog.GetComponentInChildren<TwoButtonsController>().SetButton(buttonTag, () =>
		{
			dialog.Close();
			onButton(dialog);
		});
		return dialog;
	}

	public static Component GetUIRoot()
	{
		return UnityEngine.Object.FindObjectOfType<UIRoot>();
	}
}
