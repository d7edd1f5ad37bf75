/// <summary>
/// The player's stored locale; PlayerData maps it through LocaleCollection to a LanguageCode.
/// </summary>
public enum LocaleConfigId
{
	English,
	Japanese,
	ChineseTraditional,
	ChineseSimplified,
	Spanish,
	Indonesian,
	Korean,
	Thai
};
