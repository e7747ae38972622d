/*
 * Maps Unity's system language to a lowercase two-letter code with one switch, using "en" as the
 * fallback, so callers always get a non-null code.
 */
using UnityEngine;

public static class LanguageHelper
{
	/// <summary>
	/// Two-letter ISO 639-1 code of the system language; "en" for any other language.
	/// </summary>
	public static string Get2LetterISOCodeFromSystemLanguage()
	{
		// Each of the 14 cases returns a different code; for example, SystemLanguage.Dutch gives
		// "nl", while a language with no case, such as Unknown, falls through to the default.
		switch(Application.systemLanguage)
		{
		case SystemLanguage.English: return "en";
		case SystemLanguage.German: return "de";
		case SystemLanguage.French: return "fr";
		case SystemLanguage.Spanish: return "es";
		case SystemLanguage.Swedish: return "sv";
		case SystemLanguage.Italian: return "it";
		case SystemLanguage.Portuguese: return "pt";
		case SystemLanguage.Russian: return "ru";
		case SystemLanguage.Japanese: return "ja";
		case SystemLanguage.Chinese: return "zh";
		case SystemLanguage.Korean: return "ko";
		case SystemLanguage.Polish: return "pl";
		case SystemLanguage.Turkish: return "tr";
		case SystemLanguage.Dutch: return "nl";
		default: return "en";
		}
	}
}
