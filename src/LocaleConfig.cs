/// <summary>
/// Pairs a locale's game code string with its GnLanguageId value.
/// </summary>
public class LocaleConfig {
	public string gameLocaleId;
	public GnLanguageId gnLanguageId;
	
	public LocaleConfig(string gameLocaleId, GnLanguageId gnLanguageId) {
		this.gameLocaleId = gameLocaleId;
		this.gnLanguageId = gnLanguageId;
	}
}
