/*
 * Runs the Preloader scene through EngineHost and follows startup from the BJt check through
 * consent and ad setup to the move to TitleScreen. A separate test covers how LabelLocalizator
 * updates a UILabel when the language changes. Preloader() registers an empty TitleScreen scene so
 * the final scene load has a target. Ad activity is observed through Appodeal.Calls, which is
 * cleared before the part of startup under test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AppodealAds.Unity.Api;
using UnityEngine;
using static PreloaderScene;

public class StartupTests
{
	// The "Preloader" scene, loaded and started: Start stops at BJManager.BJt().
	static PreloaderController Preloader()
	{
		EngineHost.RegisterScene("TitleScreen", () => { });
		PreloaderScene.Register();
		EngineHost.LoadScene("Preloader");
		EngineHost.Step();
		return UnityEngine.Object.FindObjectOfType<PreloaderController>();
	}

	[Fact]
	public void PreloaderStopsAtTheCheckShowingItsText()
	{
		TestHost.Fresh();
		// Calls are cleared before the scene starts, so any ad call made during startup would be
		// seen.
		Appodeal.Calls.Clear();
		Preloader();
		EngineHost.Run(2);
		Assert.Equal("b_tag", Label.text);
		Assert.False(Dialog.activeSelf);
		Assert.True(Loading.activeSelf);
		Assert.Equal("Preloader", Application.loadedLevelName);
		Assert.Empty(Appodeal.Calls);
	}

	// Behind the check: the steps Start runs after BJt, called as Start calls them.
	[Fact]
	public void AcceptedConsentStartsAdsThenLoadsTheTitle()
	{
		TestHost.Fresh();
		var p = Preloader();
		Appodeal.Calls.Clear();
		AchievementsUIManager.Instance.Init();
		KeysUIManager.Instance.Init();
		KeyboardListener.Instance.Init();
		// DoLoad is private, so a delegate to it is built by name and handed to Show as the action
		// run on acceptance.
		Dialog.GetComponent<GDPRDialogController>().Show((Action)Delegate.CreateDelegate(typeof(Action), p, "DoLoad"));
		EngineHost.Run(1);
		Assert.True(Dialog.activeSelf);
		Assert.Empty(Appodeal.Calls);

		// Accepting closes the dialog and passes installID to Appodeal at once, before any time
		// passes.
		Accept.SendMessage("OnClick");
		Assert.False(Dialog.activeSelf);
		Assert.Contains("setUserId " + HG.Game.Instance.Player.installID, Appodeal.Calls);
		// The loading indicator is still on at 0.72 s and off by 0.78 s.
		EngineHost.Run(0.72f);
		Assert.True(Loading.activeSelf);
		EngineHost.Run(0.06f);
		Assert.False(Loading.activeSelf);
		Assert.True(EngineHost.RunUntil(() => Application.loadedLevelName == "TitleScreen", 1));
		Assert.True(HG.Game.Instance.AppodealController != null);

		// On the title scene, Escape leads to Application.Quit.
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.Step();
		Assert.Contains("Application.Quit", EngineHost.Log);
	}

	[Fact]
	public void LabelKeepsItsTagAndTakesTheLanguagesFont()
	{
		TestHost.Fresh();
		// Clearing HGLocalization's private static instance stops an instance from earlier tests
		// being reused, so the de asset registered next can be read.
		typeof(HGLocalization).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		EngineHost.RegisterAsset("Localization/de", new TextAsset("{\"ok\":\"Gut\"}"));
		var game = HG.Game.Instance;
		game.Player.language = "en";
		Font own = new Font(), de = new Font();
		var l = new GameObject("Label").AddComponent<UILabel>();
		l.text = "ok";
		l.ambigiousFont = own;
		var loc = l.gameObject.AddComponent<LabelLocalizator>();
		// The label starts in en with ToUpper set, so the key ok shows as OK in its own font at
		// size 20.
		EngineHost.Set(loc, "ToUpper", true);
		EngineHost.Set(loc, "fonts", new List<LangFont> { new LangFont { lang = "de", font = de, size = 30 }, new LangFont { lang = "xx" } });
		EngineHost.Step();
		Assert.Equal(("OK", own, 20), (l.text, l.ambigiousFont, l.fontSize));

		// OnLanguageChange is read from a private field and invoked by hand after each language
		// switch.
		var change = (Action)typeof(HG.Game).GetField("OnLanguageChange", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
		// The xx entry has no font or size, so de's font and size 30 stay; switching back to en
		// restores the label's own font and size 20.
		foreach (var (lang, text, font, size) in new[] { ("de", "GUT", de, 30), ("xx", "OK", de, 30), ("en", "OK", own, 20) })
		{
			game.Player.language = lang;
			change();
			Assert.Equal((text, font, size), (l.text, l.ambigiousFont, l.fontSize));
		}
	}
}
