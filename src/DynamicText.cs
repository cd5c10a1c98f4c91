using UnityEngine;

// A label whose text is set from code.
public class DynamicText : MonoBehaviour
{
	public void SetText(string text)
	{
		GetComponent<UILabel>().text = text;
	}
}
