/*
 * Fills a static table when this component wakes, mapping each of the eight locales it adds to the
 * game's locale code string and the matching GnLanguageId value. Other code reads localeConfigs
 * directly, so lookups fail until this Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocaleCollection : MonoBehaviour {
	public static Dictionary<LocaleConfigId, LocaleConfig> localeConfigs;
	
	void Awake() {
		localeConfigs = new Dictionary<LocaleConfigId, LocaleConfig>();
		localeConfigs.Add(LocaleConfigId.English, new LocaleConfig("EN", GnLanguageId.EN));
		localeConfigs.Add(LocaleConfigId.Japanese, new LocaleConfig("JA", GnLanguageId.JA));
		// The Chinese codes carry a region suffix, ZH_TW and ZH_CN, while the other codes are two
		// letters.
		localeConfigs.Add(LocaleConfigId.ChineseTraditional, new LocaleConfig("ZH_TW", GnLanguageId.ZH_TW));
		localeConfigs.Add(LocaleConfigId.ChineseSimplified, new LocaleConfig("ZH_CN", GnLanguageId.ZH_CN));
		localeConfigs.Add(LocaleConfigId.Spanish, new LocaleConfig("ES", GnLanguageId.ES));
		localeConfigs.Add(LocaleConfigId.Indonesian, new LocaleConfig("ID", GnLanguageId.ID));
		localeConfigs.Add(LocaleConfigId.Korean, new LocaleConfig("KO", GnLanguageId.KO));
		localeConfigs.Add(LocaleConfigId.Thai, new LocaleConfig("TH", GnLanguageId.TH));
	}
}
