/*
 * Builds a small UI scene and the dialog and pop-up prefabs by hand, then drives three dialog
 * flows. A keys purchase with no video swaps to an error dialog whose button reopens the purchase.
 * Cheat mode credits the video one frame later. The rate prompt passes each answer on to UniRate.
 * Ui.Scene also serves as the Map scene of the achievement test.
 */
using UnityEngine;

// The UI scene (root, camera) and the dialog and pop-up prefabs the runs need.
static class Ui
{
	/// <summary>
	/// Child names matter because the tests look children up by name; passing worldPositionStays
	/// false keeps the child's local position, rotation and scale at their defaults.
	/// </summary>
	public static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	public static void Scene()
	{
		EngineHost.RegisterPrefab("Prefabs/Dialogs/SimpleDialogOneButton", () =>
		{
			var body = Child<TwoButtonsController>(Dialog(), "Body");
			EngineHost.Set(body, "textLabel", Child<UILabel>(body, "Text"));
			EngineHost.Set(body, "buttonLabel", Child<UILabel>(body, "Button"));
			// The prefab root is the Dialog object and the controller sits on its Body child,
			// which is why the tests reach it with GetComponentInChildren.
			return body.transform.parent.gameObject;
		});
		EngineHost.RegisterPrefab("Prefabs/Dialogs/KeysPurchase", () =>
		{
			var body = Child<KeysPurchaseController>(Dialog(), "Body");
			EngineHost.Set(body, "videoButton", Child<UIButton>(body, "Video").gameObject);
			var anim = Child<TweenScale>(body, "DustButton");
			anim.enabled = false;
			EngineHost.Set(body, "purchaseAnimation", anim);
			return body.transform.parent.gameObject;
		});
		EngineHost.RegisterPrefab("Prefabs/Achievements/AchievmentContainer_Child", () =>
		{
			var view = new GameObject("Achievement").AddComponent<AchievementViewController>();
			EngineHost.Set(view, "nameLabel", Child<UILabel>(view, "Name"));
			EngineHost.Set(view, "infoLabel", Child<UILabel>(view, "Info"));
			var dust = Child<TweenAlpha>(view, "Dust");
			dust.enabled = false;
			EngineHost.Set(view, "dustTween", dust);
			return view.gameObject;
		});
		EngineHost.Build(() =>
		{
			new GameObject("UI Root").AddComponent<UIRoot>();
			new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		});
	}

	static BaseDialogController Dialog()
	{
		var dialog = new GameObject("Dialog").AddComponent<BaseDialogController>();
		EngineHost.Set(dialog, "titleLabel", Child<UILabel>(dialog, "Title"));
		EngineHost.Set(dialog, "closeButton", Child<UIButton>(dialog, "Close").gameObject);
		return dialog;
	}

	/// <summary>
	/// GameObject.Find sees only active objects, so a label that is missing or hidden fails here
	/// with a null reference.
	/// </summary>
	public static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	/// <summary>
	/// Destroy only queues its object, so the frame stepped after the press lets a closed dialog
	/// disappear before the caller checks.
	/// </summary>
	public static void Press()
	{
		Object.FindObjectOfType<TwoButtonsController>().OnButtonPressed();
		EngineHost.Step();
	}
}

public class DialogsTests
{
	[Fact]
	public void WithoutVideoTheDialogClosesAndTheErrorButtonReopensIt()
	{
		TestHost.Fresh();
		HG.Game.Cheats = false;
		Ui.Scene();
		EngineHost.Build(() => new GameObject("Ads").AddComponent<AppodealController>());
		var dialog = DialogsManager.CreateKeysPurchaseDialog();
		dialog.GetComponentInChildren<KeysPurchaseController>().OnVideoPressed();
		EngineHost.Step();
		// A destroyed object converts to false, so this shows the purchase dialog had closed by
		// that frame.
		Assert.False(dialog);
		Assert.Equal("No video is available now. Try again later.", Ui.Text("Text"));
		Ui.Press();
		Assert.Null(Object.FindObjectOfType<TwoButtonsController>());
		Assert.NotNull(Object.FindObjectOfType<KeysPurchaseController>());
	}

	[Fact]
	public void WithCheatsTheVideoCountsAsWatchedOnTheNextUpdate()
	{
		TestHost.Fresh();
		Ui.Scene();
		EngineHost.Build(() => new GameObject("Ads").AddComponent<AppodealController>());
		var player = HG.Game.Instance.Player;
		player.KeysAmount = 0;
		var dialog = DialogsManager.CreateKeysPurchaseDialog();
		// Cheats is on only for the press itself, so the press must read it then, while the keys
		// are credited only on the following Step.
		HG.Game.Cheats = true;
		dialog.GetComponentInChildren<KeysPurchaseController>().OnVideoPressed();
		HG.Game.Cheats = false;
		Assert.Equal(0, player.KeysAmount);
		EngineHost.Step();
		Assert.Equal(HG.Game.Balance.keysPerVideo, player.KeysAmount);
		Assert.True(dialog);
		Assert.Equal(1, PlayerPrefs.GetInt("times_watched"));
	}

	[Fact]
	public void RatePromptOpensTheDialogAndEachAnswerReachesUniRate()
	{
		TestHost.Fresh();
		RateDialogController rate = null;
		TweenAlpha container = null, thanks = null;
		EngineHost.Build(() =>
		{
			new GameObject("UniRate").AddComponent<UniRate>();
			rate = new GameObject("Rate").AddComponent<RateDialogController>();
			container = Ui.Child<TweenAlpha>(rate, "Container");
			thanks = Ui.Child<TweenAlpha>(rate, "ThankYou");
			container.enabled = thanks.enabled = false;
			// With a 0.5-second fade, one second of run is enough for the container to be fully
			// shown.
			container.duration = 0.5f;
			EngineHost.Set(rate, "containerTween", container);
			EngineHost.Set(rate, "thankYouTween", thanks);
			EngineHost.Set(rate, "dialogTween", Ui.Child<DG.Tweening.DOTweenAnimation>(rate, "Dialog"));
		});
		EngineHost.Step();
		for (int i = 0; i < 3; i++)
			UniRate.Instance.LogEvent(true);
		EngineHost.Run(1);
		Assert.Equal(1, container.tweenFactor);
		// Each answer closes the dialog; rate shows the thank-you a second later.
		rate.onRemindPressed();
		rate.onNeverPressed();
		rate.onRatePressed();
		// At 0.9 seconds the container has faded out but the thank-you is still off; at 1.1
		// seconds (0.9 plus 0.2) it is on, so it arrives between the two.
		EngineHost.Run(0.9f);
		Assert.Equal(0, container.tweenFactor);
		Assert.False(thanks.enabled);
		EngineHost.Run(0.2f);
		Assert.True(thanks.enabled);
		Assert.Equal(new[] { "remind", "decline", "rate" }, UniRate.Instance.Answers);
		// Application.OpenURL records each URL in EngineHost.OpenedUrls, so exactly one open, to
		// UniRate's rateURL, is expected.
		Assert.Equal(UniRate.Instance.rateURL, Assert.Single(EngineHost.OpenedUrls));
	}
}
