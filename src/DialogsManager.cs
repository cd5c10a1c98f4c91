using System;
using UnityEngine;

// Creates the dialogs from their prefabs under the UI root.
public static class DialogsManager
{
	public static void CreateAchievementList(Action onClose) { }
	public static void CreateKeysNotEnoughDialog() { }
	public static BaseDialogController CreateKeysPurchaseDialog() { return null; }
	public static void CreateKeysTutorialDustReward(Action onFinish) { }
	public static BaseDialogController CreateSimpleDialogOneButton(string textTag, string buttonTag, Action<BaseDialogController> onButton) { return null; }
	public static Component GetUIRoot() { return null; }
}
