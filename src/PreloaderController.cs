/*
 * Boots the game. It fixes the frame rate, then either shows a tagged message and stops, or
 * prepares purchases and the UI managers. Loading waits for the GDPR dialog, which calls DoLoad.
 * DoLoad starts Appodeal and, 0.75 s later, LoadTitle fades to the title scene and hides the
 * loading object.
 */
using System.Collections;
using HG;
using SA.Pattern;
using UnityEngine;

public class PreloaderController: MonoBehaviour
{
	[SerializeField] private GameObject loading;
	[SerializeField] private DynamicText headphonesLabel;
	[SerializeField] private GDPRDialogController _gdprDialogController;

	private AsyncOperation assync;

	private void Start()
	{
		// Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
		QualitySettings.vSyncCount	= 0;
		Application.targetFrameRate	= 60;

		if (BJManager.BJt())
		{
			headphonesLabel.SetText(HGLocalization.Instance.getByTag("b_tag"));
			// Returning here skips the manager setup and the GDPR dialog, so the title scene is
			// never loaded.
			return;
		}

		if (Game.IsF2P())
		{
			UM_InAppPurchaseManager.Client.Connect();
		}

		AchievementsUIManager.Instance.Init();
		KeysUIManager.Instance.Init();
		KeyboardListener.Instance.Init();

		_gdprDialogController.Show(DoLoad);
	}

	private void DoLoad()
	{
		// Invoke finds the method by its name string, so renaming LoadTitle would break this call
		// without a compile error.
		Invoke("LoadTitle", 0.75f);

		Game.Instance.AppodealController.Initialize(Game.Instance.Player);
	}

	private void LoadTitle()
	{
		AutoFade.LoadLevel("TitleScreen", 0.25f, 0.75f, Game.FadeColor);

		loading.SetActive(false);
	}

	private void Update()
	{
	}

	private IEnumerator LoadLevelAsync(string m_LevelName) {
		AsyncOperation async = Application.LoadLevelAsync(m_LevelName);
		async.allowSceneActivation = false;

		while(async.progress < 0.9f)
			yield return new WaitForEndOfFrame();

		async.allowSceneActivation = true;
		yield return async;
		yield return null;
	}
}
