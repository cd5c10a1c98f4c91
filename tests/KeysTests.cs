/*
 * Checks the player's key economy: the cooldown that brings spent keys back as unbiased time
 * passes, the bar and label that show it, when spending starts a cooldown, and the dialogs shown
 * when keys run short. Each test starts from TestHost.Fresh and moves the clock through
 * UnbiasedTime's offset. The first test sets the offset back to zero before its last checks, so
 * they run on the unshifted clock.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class KeysTests
{
	/// <summary>
	/// Seconds per key, as the tests add it to Unix timestamps and pass it to TimeSpan.FromSeconds.
	/// </summary>
	static int Cooldown { get { return HG.Game.Balance.keyCooldown; } }

	[Fact]
	public void KeysDueAfterAnAbsenceComeBackOneCooldownAtATimeAndTheBarFollows()
	{
		TestHost.Fresh();
		UnbiasedTime.Instance.offset = TimeSpan.Zero;
		HG.Game.Instance.Player.SpendKeys(9);
		long due = HG.Game.Instance.Player.NewKeyTimestamp;
		// Rebuilt with false, the assertions that follow expect the spent keys and the due
		// timestamp to carry over.
		TestHost.Fresh(false);
		// Worked numbers: spending at time t makes the first key due at t + C (see the "new" case
		// below). At t + 2.5C two keys have fallen due, at t + C and t + 2C. So 13 means eleven
		// were left after the nine, and the next key is due at t + 3C, which is due + 2C.
		UnbiasedTime.Instance.offset = TimeSpan.FromSeconds(Cooldown * 2.5);
		var player = HG.Game.Instance.Player;
		Assert.Equal(13, player.KeysAmount);
		Assert.Equal(due + 2 * Cooldown, player.NewKeyTimestamp);
		UILabel label = null;
		Transform fill = null;
		EngineHost.Build(() =>
		{
			var keys = new GameObject("KeysBar").AddComponent<KeysBarController>();
			var bar = Ui.Child<InterpolatedProgressBar>(keys, "Bar");
			EngineHost.Set(bar, "fill", fill = new GameObject("Fill").transform);
			EngineHost.Set(keys, "progressBar", bar);
			EngineHost.Set(keys, "nextLabel", label = Ui.Child<UILabel>(keys, "Next"));
		});
		EngineHost.Step();
		// Half of the running cooldown, from t + 2C to t + 2.5C, has passed, so the fill is about
		// 0.5.
		Assert.InRange(fill.localScale.x, 0.47f, 0.53f);
		UnbiasedTime.Instance.offset = TimeSpan.FromSeconds(Cooldown * 9);
		// Nine cooldowns are enough to fill up to the cap, after which no cooldown runs and the
		// timestamp is -1.
		EngineHost.Run(1);
		UnbiasedTime.Instance.offset = TimeSpan.Zero;
		Assert.Equal(BalanceData.maxKeys, player.KeysAmount);
		Assert.Equal(-1, player.NewKeyTimestamp);
		Assert.Equal(1, fill.localScale.x);
		Assert.Equal("Keys full", label.text);
		// Dropping below the cap brings the countdown label back.
		player.SpendKeys(1);
		Assert.Equal("Next key in", label.text);
	}

	[Theory]
	[InlineData(20, -1, "none")]
	[InlineData(10, -1, "new")]
	[InlineData(10, 30, "kept")]
	[InlineData(0, 30, "short")]
	public void SpendKeysStartsACooldownOnlyBelowTheMaximumWhenNoneRuns(int keys, int runningFor, string cooldown)
	{
		TestHost.Fresh();
		UnbiasedTime.Instance.offset = TimeSpan.Zero;
		var player = HG.Game.Instance.Player;
		long now = UnbiasedTime.Instance.Now().ToUnixTime();
		player.KeysAmount = keys;
		// -1 stands for no cooldown running; otherwise one is due runningFor seconds from now.
		player.NewKeyTimestamp = runningFor < 0 ? -1 : now + runningFor;
		bool shortOfKeys = false;
		player.OnNotEnoughKeys += () => shortOfKeys = true;
		Assert.Equal(cooldown != "short", player.SpendKeys(1));
		Assert.Equal(cooldown == "short", shortOfKeys);
		Assert.Equal(shortOfKeys ? keys : keys - 1, player.KeysAmount);
		long expected = cooldown == "none" ? -1 : cooldown == "new" ? now + Cooldown : now + runningFor;
		// The upper bound lets the clock tick once between reading now and SpendKeys. With 20 keys
		// no cooldown starts; with 10 and none running, one is due a cooldown from now; a running
		// one is kept; with 0 keys the spend fails, raises OnNotEnoughKeys and leaves the amount
		// and the timestamp as they were.
		Assert.InRange(player.NewKeyTimestamp, expected, expected + 1);
	}

	[Fact]
	public void ShortOfKeysTheFirstTimeShowsTheTutorialChainThenTheNotEnoughDialog()
	{
		TestHost.Fresh();
		Ui.Scene();
		var player = HG.Game.Instance.Player;
		KeysUIManager.Instance.Init();
		player.KeysAmount = 0;
		Assert.False(player.SpendKeys(1));
		EngineHost.Step();
		Assert.Equal("Not enough keys", Ui.Text("Title"));
		Assert.Equal("Keys open levels. A new key comes with time.", Ui.Text("Text"));
		// Each press moves to the next tutorial page; the second one leaves the purchase dialog
		// with the dust gift credited.
		Ui.Press();
		Assert.Equal("A gift: dust for your first keys.", Ui.Text("Text"));
		Ui.Press();
		int dust = player.DustAmount;
		Assert.True(dust >= HG.Game.Balance.keysForPurchaseDustPrice);
		var dialog = Object.FindObjectOfType<BaseDialogController>();
		// Close and Video are both absent until a purchase is made.
		Assert.Null(GameObject.Find("Close"));
		Assert.Null(GameObject.Find("Video"));
		dialog.GetComponentInChildren<KeysPurchaseController>().OnDustPressed();
		Assert.Equal(HG.Game.Balance.keysForPurchaseAmount, player.KeysAmount);
		Assert.Equal(dust - HG.Game.Balance.keysForPurchaseDustPrice, player.DustAmount);
		Assert.NotNull(GameObject.Find("Close"));
		// The dialog still exists 2.9 s after the purchase and is gone 0.2 s later.
		EngineHost.Run(2.9f);
		Assert.True(dialog);
		EngineHost.Run(0.2f);
		Assert.False(dialog);
		// Fails only if keysForPurchaseAmount is below 11; the second shortfall must again open a
		// purchase dialog.
		Assert.False(player.SpendKeys(11));
		EngineHost.Step();
		Assert.Equal("Not enough keys", Ui.Text("Title"));
		Assert.NotNull(Object.FindObjectOfType<KeysPurchaseController>());
	}
}
