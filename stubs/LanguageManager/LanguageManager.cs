// Stand-in for the LanguageManager asset: the system language from the culture (not the vendor's code).
using System.Globalization;

public static class LanguageManager
{
	public class LanguageInfo { public string shortName; }

	public static LanguageInfo GetCurrentSystemLanguage()
	{
		var s = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		return new LanguageInfo { shortName = s == "iv" ? "en" : s };
	}
}
