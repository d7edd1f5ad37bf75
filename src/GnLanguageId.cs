/// <summary>
/// The languages GnLanguage keeps texts for; its string Set parses locales by these names.
/// </summary>
public enum GnLanguageId {
	EN,
	JA,
	ZH_TW,
	ZH_CN,
	ES,
	ID,
	KO,
	TH
}
