using System;
using UnityEngine;

// A dialog's body: its text and its button.
public class TwoButtonsController : MonoBehaviour
{
	[SerializeField] UILabel textLabel;
	[SerializeField] UILabel buttonLabel;
	Action onButton;

	public void SetText(string tag)
	{
		textLabel.text = HGLocalization.Instance.getByTag(tag);
	}

	public void SetButton(string tag, Action action)
	{
		buttonLabel.text = HGLocalization.Instance.getByTag(tag);
		onButton = action;
	}

	// The button's OnClick target.
	public void OnButtonPressed()
	{
		onButton();
	}
}
