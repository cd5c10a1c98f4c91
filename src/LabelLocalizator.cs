/*
 * Localizes the UILabel on its object and can swap its font per language. Start records the
 * label's default font and size, subscribes to language changes and runs updateLabel once. Each
 * update applies the matching LangFont and, unless the text is set from outside, replaces the text
 * with the localized string; it then runs the onUpdate delegates.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class LangFont
{
	public string lang;

	public Font font;

	/// <summary>
	/// -1 keeps the label's current font size.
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

	private void Start()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			defaultFont = label.ambigiousFont;
			defaultFontSize = label.fontSize;
		}
		HG.Game.Instance.OnLanguageChange += updateLabel;
		updateLabel();
	}

	private void OnDestroy()
	{
		// Unsubscribes so a destroyed label is no longer updated on language change.
		HG.Game.Instance.OnLanguageChange -= updateLabel;
	}

	protected virtual void updateLabel()
	{
		checkFontChange();
		if (!TextSetFromOutsize)
		{
			UILabel label = GetComponent<UILabel>();
			if (label == null)
			{
				Debug.LogError("Failed to find UILabel");
			}
			if (string.IsNullOrEmpty(locTag))
			{
				// The first update takes the label's text as the tag, so later language changes
				// look up that same tag, not the translated text.
				locTag = label.text;
			}
			string text = HGLocalization.Instance.getByTag(locTag);
			if (ToUpper)
			{
				text = text.ToUpper();
			}
			label.text = text;
		}
		EventDelegate.Execute(onUpdate);
	}

	private void checkFontChange()
	{
		if (fonts.Count == 0)
		{
			return;
		}
		UILabel label = GetComponent<UILabel>();
		if (label == null)
		{
			return;
		}
		// The first entry whose lang equals the current language wins, and a null font or size -1
		// leaves that part unchanged. When no entry matches, the font and size recorded in Start
		// are restored.
		foreach (LangFont font in fonts)
		{
			if (font.lang == HGLocalization.Instance.getLanguage())
			{
				if (font.font != null)
				{
					label.ambigiousFont = font.font;
				}
				if (font.size != -1)
				{
					label.fontSize = font.size;
				}
				return;
			}
		}
		label.ambigiousFont = defaultFont;
		label.fontSize = defaultFontSize;
	}
}
