using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts from the language sheet Resources/language: a header "KEY" and one column per
/// language code, then a row a key, cells split by tabs. The sheet is read on the first Get.
/// </summary>
public static class Language {
	private static Dictionary<LanguageCode, Dictionary<string, string>> texts;
	private static LanguageCode currentLanguage = LanguageCode.EN;

	public static void SwitchLanguage(LanguageCode languageCode) {
		currentLanguage = languageCode;
	}

	/// <summary>
	/// A key with no text answers the key itself.
	/// </summary>
	public static string Get(string key) {
		if (texts == null) {
			load();
		}
		string text;
		if (texts[currentLanguage].TryGetValue(key, out text)) {
			return text;
		}
		return key;
	}

	private static void load() {
		texts = new Dictionary<LanguageCode, Dictionary<string, string>>();
		string[] lines = Resources.Load<TextAsset>("language").text.Split('\n');
		string[] header = lines[0].Split('\t');
		LanguageCode[] columns = new LanguageCode[header.Length];
		for (int i = 1; i < header.Length; i++) {
			columns[i] = LocalizationSettings.GetLanguageEnum(header[i]);
			texts[columns[i]] = new Dictionary<string, string>();
		}
		for (int row = 1; row < lines.Length; row++) {
			string[] cells = lines[row].Split('\t');
			for (int i = 1; i < cells.Length; i++) {
				texts[columns[i]][cells[0]] = cells[i];
			}
		}
	}
}
