using UnityEngine;

public class NGUIClickableURL : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		UILabel label = GetComponent<UILabel>();
		// Looks up a link under the last touch or click point; an empty result means the tap
		// missed every link.
		string url = label.GetUrlAtPosition( UICamera.lastWorldPosition );
		if (!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
	}
}
