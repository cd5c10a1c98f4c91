using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

// Tag -> text tables per language, from Resources/Localization/<lang>.json; unknown tags come back as they are.
public class HGLocalization
{
	static HGLocalization instance;
	readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

	public static HGLocalization Instance
	{
		get { return instance ?? (instance = new HGLocalization()); }
	}

	public string getLanguage()
	{
		string lang = PlayerInfo.Player.saveLoaded ? HG.Game.Instance.Player.language : null;
		return string.IsNullOrEmpty(lang) ? "en" : lang;
	}

	public string getByTag(string tag)
	{
		string text;
		var table = Table(getLanguage()) ?? Table("en");
		return table != null && table.TryGetValue(tag, out text) ? text : tag;
	}

	Dictionary<string, string> Table(string lang)
	{
		Dictionary<string, string> table;
		if (!tables.TryGetValue(lang, out table))
		{
			var asset = Resources.Load<TextAsset>("Localization/" + lang);
			table = asset == null ? null : JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
			tables[lang] = table;
		}
		return table;
	}
}
