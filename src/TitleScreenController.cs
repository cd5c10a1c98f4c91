using HG;
using UnityEngine;

// The title screen over the map: shown on the first visit of a run, gone on a tap.
public class TitleScreenController : MonoBehaviour
{
	void Start()
	{
		gameObject.SetActive(!Game.Instance.showedTitleScreen);
		Game.Instance.showedTitleScreen = true;
	}

	void OnClick()
	{
		gameObject.SetActive(false);
	}
}
