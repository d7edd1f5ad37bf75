using System;
using System.IO;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The game's and the portal's texts, and the language menu, through the start.
public class LanguageTest {
	const string Portal = "Calbevia/calbeviaCanvas/PnlMainPortrait";

	// Steps frames, with a little real time each for the servers' stand-in, until done holds.
	static void until(Func<bool> done) {
		for (int i = 0; i < 600 && !done(); i++) {
			StubEngine.Step();
			Thread.Sleep(1);
		}
		Assert.True(done());
	}

	// A restart signed in to the portal, with the portal opened once its data has come.
	static void openPortal() {
		Play.boot(false);
		until(() => Calbevia.Instance.loadServerDataStatus == GnLoadDataStatus.Loaded);
		Play.tap("MainScene", "onCalbeviaButtonClick");
	}

	[Fact]
	public void japaneseButtonRelabelsMenusScenesAndPortalAndARestartKeepsIt() {
		Play.boot();
		File.WriteAllText(Play.prefsFile, "{\"tutorialVal\":1,\"calbeviaAccessToken\":\"token-mika\"}");
		openPortal();
		Assert.Contains("playButtonText: Play", Play.show("MainScene"));
		Assert.Contains("lblGames: More Games", Play.show(Portal));

		Play.tap("MainScene", "onSettingsButtonClick");
		Play.tap("MenuManager/menuPanel/SettingsMenu", "onLanguageButtonClick");
		Play.tap("MenuManager/menuPanel/LanguageMenu", "JPBtn");
		Assert.Contains("playButtonText: プレイ", Play.show("MainScene"));
		Assert.Contains("titleText: 設定", Play.show("MenuManager/menuPanel/SettingsMenu"));
		Assert.Equal("残り手数", LocalizationManager.instance.uiTopMoveText.text);
		Assert.Equal("お腹すいた！", LocalizationManager.instance.custDialogue_0.randomSeatString[0]);
		Assert.Contains("lblGames: 他のゲーム", Play.show(Portal));

		// The start writes the prefs when it quits, as Unity does.
		ObscuredPrefs.Save();
		openPortal();
		Assert.Contains("playButtonText: プレイ", Play.show("MainScene"));
		Assert.Contains("lblGames: 他のゲーム", Play.show(Portal));
	}

	[Fact]
	public void unknownLanguagesFallBackToEnglishAndTheFirstStartAsks() {
		foreach (LocaleConfig locale in LocaleCollection.localeConfigs.Values) {
			Assert.Equal(locale.gameLocaleId, LocalizationSettings.GetLanguageEnum(locale.gameLocaleId.ToLower()).ToString());
		}
		Assert.Equal(LanguageCode.EN, LocalizationSettings.GetLanguageEnum("DE"));
		Assert.Equal("NO_SUCH_KEY", Language.Get("NO_SUCH_KEY"));

		Play.boot(true, "Unknown");
		Assert.Contains("languageTitle: Select Language", Play.show("MenuManager/menuPanel/LanguageMenu"));
		Assert.Contains("playButtonText: Play", Play.show("MainScene"));
	}
}
