using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class LangFont
{
	public string lang;

	public Font font;

	/// <summary>
	/// -1 keeps the label's own font size.
	/// </summary>
	public int size = -1;
}

public class LabelLocalizator : MonoBehaviour
{
	[SerializeField]
	private List<LangFont> fonts;

	protected string locTag;

	[SerializeField]
	private bool ToUpper;

	[SerializeField]
	private bool TextSetFromOutsize;

	public List<EventDelegate> onUpdate = new List<EventDelegate>();

	private UnityEngine.Object defaultFont;

	private int defaultFontSize;

	/// <summary>
	/// Keeps the starting font and size, so languages with no entry in fonts fall back to them.
	/// </summary>
	private void Start()
	{
		UILabel component = GetComponent<UILabel>();
		if ((bool)component)
		{
			defaultFont = (component as UILabel).ambigiousFont;
			defaultFontSize = (component as UILabel).fontSize;
		}
		HG.Game.Instance.OnLanguageChange += updateLabel;
		updateLabel();
	}

	private void OnDestroy()
	{
		HG.Game.Instance.OnLanguageChange -= updateLabel;
	}

	protected virtual void updateLabel()
	{
		checkFontChange();
		if (!TextSetFromOutsize)
		{
			UILabel component = GetComponent<UILabel>();
			if (component == null)
			{
				Debug.LogError("Failed to find UILabel");
			}
			// On the first pass the label's scene text is taken as the tag. Later language changes
			// look up that tag rather than the translated text.
			if (string.IsNullOrEmpty(locTag))
			{
				locTag = component.text;
			}
			string text = HGLocalization.Instance.getByTag(locTag);
			if (ToUpper)
			{
				text = text.ToUpper();
			}
			component.text = text;
		}
		EventDelegate.Execute(onUpdate);
	}

	/// <summary>
	/// An empty list leaves the label untouched. The first entry for the current language wins, and
	/// a null font or size -1 leaves that property as it is.
	/// </summary>
	private void checkFontChange()
	{
		if (fonts.Count == 0)
		{
			return;
		}
		UILabel component = GetComponent<UILabel>();
		if (component == null)
		{
			return;
		}
		foreach (LangFont font in fonts)
		{
			if (font.lang == HGLocalization.Instance.getLanguage())
			{
				if (font.font != null)
				{
					component.ambigiousFont = font.font;
				}
				if (font.size != -1)
				{
					component.fontSize = font.size;
				}
				return;
			}
		}
		component.ambigiousFont = defaultFont;
		component.fontSize = defaultFontSize;
	}
}
