using System;
using System.Collections.Generic;

/// <summary>
/// The portal's texts per language, filled by Calbevia from the portal's translations.
/// </summary>
public static class GnLanguage {
	public static GnLanguageId currentLanguage = GnLanguageId.EN;
	private static Dictionary<GnLanguageId, Dictionary<string, string>> texts;

	public static void Init() {
		texts = new Dictionary<GnLanguageId, Dictionary<string, string>>();
		foreach (GnLanguageId languageId in Enum.GetValues(typeof(GnLanguageId))) {
			texts[languageId] = new Dictionary<string, string>();
		}
	}

	public static void Set(GnLanguageId languageId, string key, string translation) {
		texts[languageId][key] = translation;
	}

	/// <summary>
	/// The portal names a locale by the GnLanguageId's name, e.g. "ZH_TW".
	/// </summary>
	public static void Set(string locale, string key, string translation) {
		Set((GnLanguageId) Enum.Parse(typeof(GnLanguageId), locale), key, translation);
	}

	/// <summary>
	/// A key with no text in the current language answers the key itself.
	/// </summary>
	public static string Get(string key) {
		string text;
		if (texts[currentLanguage].TryGetValue(key, out text)) {
			return text;
		}
		return key;
	}
}
