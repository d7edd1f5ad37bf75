/*
 * Runs the language checks through Play and the menus. The first test picks Japanese in the
 * settings' language menu and checks the texts in the main scene, the settings menu,
 * LocalizationManager and the portal. It then saves the prefs and reboots on the same save to see
 * the choice kept. The second boots with a device language the game lacks and checks the
 * fallbacks.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;
using static Support;

// The game's and the portal's texts, and the language menu, through the start.
public class LanguageTest {
	const string Portal = "Calbevia/calbeviaCanvas/PnlMainPortrait";

	[Fact]
	public void japaneseButtonRelabelsMenusScenesAndPortalAndARestartKeepsIt() {
		boot(signedIn);
		Play.tap("MainScene", "onCalbeviaButtonClick");
		Assert.Contains("playButtonText: Play", Play.show("MainScene"));
		Assert.Contains("lblGames: More Games", Play.show(Portal));

		Play.tap("MainScene", "onSettingsButtonClick");
		Play.tap(menus + "SettingsMenu", "onLanguageButtonClick");
		Play.tap(menus + "LanguageMenu", "JPBtn");
		Assert.Contains("playButtonText: プレイ", Play.show("MainScene"));
		Assert.Contains("uniqueCustsText: お客さん 10/50", Play.show("MainScene"));
		Assert.Contains("titleText: 設定", Play.show(menus + "SettingsMenu"));
		Assert.Equal("残り手数", LocalizationManager.instance.uiTopMoveText.text);
		Assert.Equal("お腹すいた！", LocalizationManager.instance.custDialogue_0.randomSeatString[0]);
		Assert.Contains("lblGames: 他のゲーム", Play.show(Portal));

		// The start writes the prefs when it quits, as Unity does.
		ObscuredPrefs.Save();
		// boot(false) reuses the prefs file just saved, so the restart starts in Japanese.
		Play.boot(false);
		Play.tap("MainScene", "onCalbeviaButtonClick");
		Assert.Contains("playButtonText: プレイ", Play.show("MainScene"));
		Assert.Contains("lblGames: 他のゲーム", Play.show(Portal));
	}

	[Fact]
	public void unknownLanguagesFallBackToEnglishAndTheFirstStartAsks() {
		Play.boot(true, "Unknown");
		Assert.Contains("languageTitle: Select Language", Play.show(menus + "LanguageMenu"));
		Assert.Contains("playButtonText: Play", Play.show("MainScene"));
		// The locales come from the boot's LocaleCollection.
		foreach (LocaleConfig locale in LocaleCollection.localeConfigs.Values) {
			// The lookup ignores case: each locale's id, lowercased, maps back to the same
			// language.
			Assert.Equal(locale.gameLocaleId, LocalizationSettings.GetLanguageEnum(locale.gameLocaleId.ToLower()).ToString());
		}
		// A code the lookup does not map falls back to EN.
		Assert.Equal(LanguageCode.EN, LocalizationSettings.GetLanguageEnum("DE"));
		// A missing key comes back as the key itself.
		Assert.Equal("NO_SUCH_KEY", Language.Get("NO_SUCH_KEY"));
	}
}
