// Stand-in for the Unify wiki's AutoFade script (not the vendor's code).
using System.Collections;
using UnityEngine;

public class AutoFade : MonoBehaviour
{
	static AutoFade current;
	public float alpha;

	public static bool Fading { get { return current; } }

	public static void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		if (Fading) return;
		var go = new GameObject("AutoFade");
		DontDestroyOnLoad(go);
		current = go.AddComponent<AutoFade>();
		current.StartCoroutine(current.Fade(aLevelName, aFadeOutTime, aFadeInTime));
	}

	/// <summary>
	/// aColor is ignored and nothing is drawn; only the alpha field follows the fade.
	/// </summary>
	IEnumerator Fade(string level, float fadeOut, float fadeIn)
	{
		for (float t = 0; t < fadeOut; t += Time.unscaledDeltaTime)
		{
			alpha = t / fadeOut;
			yield return null;
		}
		alpha = 1;
		Application.LoadLevel(level);
		yield return null;
		for (float t = 0; t < fadeIn; t += Time.unscaledDeltaTime)
		{
			alpha = 1 - t / fadeIn;
			yield return null;
		}
		alpha = 0;
		current = null;
		Destroy(gameObject);
	}
}
