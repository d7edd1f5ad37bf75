/*
 * Holds localization settings as a ScriptableObject and maps a language code string to the
 * LanguageCode enum.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalizationSettings : ScriptableObject
{
	public bool					useSystemLanguagePerDefault	= true;  									
	public string				defaultLangCode = "EN";
	public string[]				sheetTitles;

    public static LanguageCode GetLanguageEnum(string langCode)
    {
        // Upper-casing makes "en" match EN; unmatched codes log an error and fall back to EN.
        langCode = langCode.ToUpper();
        foreach (LanguageCode value in Enum.GetValues(typeof(LanguageCode)))
			{
                if (value.ToString() == langCode)
				{
					return value;
                }
			}

        Debug.LogError("ERORR: There is no language: [" + langCode + "]");
		return LanguageCode.EN;
	}
}
