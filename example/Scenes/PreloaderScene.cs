using UnityEngine;

// The host's part for "Preloader": the preloader, the ads controller, the consent dialog and the loading object.
static class PreloaderScene
{
	public static GameObject Loading, Dialog, Accept;
	public static UILabel Label;

	public static void Register() => EngineHost.RegisterScene("Preloader", () =>
	{
		Label = new GameObject("Headphones").AddComponent<UILabel>();
		Dialog = new GameObject("GDPR");
		Dialog.SetActive(false);
		var gdpr = Dialog.AddComponent<GDPRDialogController>();
		Accept = new GameObject("Accept");
		Accept.transform.SetParent(Dialog.transform);
		Accept.AddComponent<UIButton>().onClick.Add(new EventDelegate(gdpr, "Accept"));
		new GameObject("Appodeal").AddComponent<AppodealController>();
		var p = new GameObject("Preloader").AddComponent<PreloaderController>();
		EngineHost.Set(p, "loading", Loading = new GameObject("Loading"));
		EngineHost.Set(p, "headphonesLabel", Label.gameObject.AddComponent<DynamicText>());
		EngineHost.Set(p, "_gdprDialogController", gdpr);
	});
}
