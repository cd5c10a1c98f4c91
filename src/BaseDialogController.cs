using System;
using UnityEngine;

// A dialog's root: its title, its close button and closing.
public class BaseDialogController : MonoBehaviour
{
	[SerializeField] UILabel titleLabel;
	[SerializeField] GameObject closeButton;
	public Action onClose;

	public void SetTitle(string tag)
	{
		titleLabel.text = HGLocalization.Instance.getByTag(tag);
	}

	// Also the close button's OnClick target.
	public void Close()
	{
		if (onClose != null)
			onClose();
		Destroy(gameObject);
	}

	public void SetCloseButtonEnabled(bool enabled)
	{
		closeButton.SetActive(enabled);
	}
}
