using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using static Support;

// The tutorial through the boot class: a new player's walk through every page, a restart, and a cloud save over a new player.
public class TutorialTest {
	const string pages = "TutorialManager/TutorialPart_";

	// The page that shows now (none, or one).
	static string showing() {
		return string.Join(",", TutorialManager.instance.tutorialPages.Where(page => page.gameObject.activeSelf).Select(page => page.name.Substring(13)));
	}

	// Taps what a page asks for (its own next button's handler, a lifted button, or a swipe), then runs the frames its waits take.
	static void step(string page, string path, string method, string arg, float seconds, string next) {
		Assert.Equal(page, showing());
		Play.tap(path, method, arg);
		StubEngine.Run(seconds);
		Assert.Equal(next, showing());
	}

	static void tapNext(string page, string next) {
		step(page, pages + page, "toNextPage", null, 0.1f, next);
	}

	static void press(string page, string path, float seconds, string next) {
		step(page, path, "Press", null, seconds, next);
	}

	static void swipe(string page, string cells, string next) {
		step(page, "GameScene/JSFGameManager", "swipeAt", cells, 2f, next);
	}

	[Fact]
	public void aNewPlayerWalksThroughEveryPageThenARestartShowsNone() {
		Play.boot();
		Assert.True(TutorialManager.instance.tutorialActive);
		Assert.Equal("", showing());
		press("", "MainScene/uiPanel/PlayButton", 0.1f, "");
		press("", menus + "PlayMenu/PlayButton", 0.1f, "14");
		Assert.Equal("Game", GameState.instance.currentScene.sceneName);
		Play.tap(GPSM, "continueGame");
		JSFGameManager gm = JSFUtils.gm;
		Assert.Equal(5, gm.minSwipeMatch);
		// Only the pointed piece starts a swipe.
		swipe("14", "0,3 0,2 1,4 2,4 3,4", "14");
		swipe("14", "0,2 0,3 1,4 2,4 3,4", "15");
		Assert.Equal(3, gm.minSwipeMatch);
		tapNext("15", "15_A");
		tapNext("15_A", "16");
		swipe("16", "6,5 6,4 6,3 5,3 5,2 4,1 3,1", "17");
		Assert.Equal(7, TutorialManager.instance.horizontalPiece.minChainAppear);
		tapNext("17", "18");
		// The two unlocked pieces and one more of their colour (the stand-in's board does not ask that the cells touch).
		swipe("18", "1,2 2,2 2,0", "19");
		tapNext("19", "19_B");
		tapNext("19_B", "");
		// The round is played out to its last move.
		for (int i = 0; i < 50 && !GameState.instance.gameScene.jsfWinningConditions.isGameOver; i++) {
			gm.swipeOf(3);
		}
		StubEngine.Run(5f);
		Assert.True(MenuManager.instance.resultsMenu.gameObject.activeSelf);
		press("20", menus + "ResultsMenu/ContinueButton", 0.1f, "21");
		Assert.Equal("Main", GameState.instance.currentScene.sceneName);
		tapNext("21", "Gacha_00");
		StubEngine.Run(1f);
		press("Gacha_00", pages + "Gacha_00/GachaButton", 0.1f, "Gacha_01");
		tapNext("Gacha_01", "Gacha_02");
		tapNext("Gacha_02", "Gacha_03");
		// The tutorial's spin is free.
		press("Gacha_03", pages + "Gacha_03/SpecialUnlockButton", 1f, "Gacha_04");
		Assert.Equal(11, GameState.instance.me.getGachaUnlockedCount());
		Assert.Equal(0, GameState.instance.me.diamond);
		press("Gacha_04", menus + "GachaResultMenu/AcceptButton", 0.1f, "Gacha_05");
		tapNext("Gacha_05", "Gacha_06");
		tapNext("Gacha_06", "Gacha_07");
		tapNext("Gacha_07", "Gacha_08");
		tapNext("Gacha_08", "Part2_00");
		press("Part2_00", pages + "Part2_00/CloseButton", 1f, "Part2_01");
		Assert.False(MenuManager.instance.gachaMenu.gameObject.activeSelf);
		press("Part2_01", pages + "Part2_01/PlayButton", 1.5f, "Part2_02");
		press("Part2_02", pages + "Part2_02/PowerUp0", 2.5f, "22");
		Assert.Equal(6, GameState.instance.me.diamond);
		// Play stays off until every power-up is ticked; the last page's Play ends the tutorial and starts the round.
		press("22", menus + "PlayMenu/PlayButton", 0.1f, "22");
		press("22", menus + "PlayMenu/PowerUp1", 0.1f, "22");
		press("22", menus + "PlayMenu/PlayButton", 0.1f, "22");
		press("22", menus + "PlayMenu/PowerUp2", 0.1f, "22");
		press("22", menus + "PlayMenu/PlayButton", 0.1f, "");
		Assert.False(TutorialManager.instance.tutorialActive);
		Assert.Equal("Game", GameState.instance.currentScene.sceneName);
		// The buttons that the pages lifted keep their own handlers.
		Play.tap(GPSM, "continueGame");
		Play.tap("GameScene", "endGame");
		StubEngine.Run(3f);
		press("", menus + "ResultsMenu/ContinueButton", 1f, "");
		press("", "MainScene/uiPanel/GachaButton", 0.1f, "");
		Assert.True(MenuManager.instance.gachaMenu.gameObject.activeSelf);

		Play.boot(false);
		Assert.False(TutorialManager.instance.tutorialActive);
		press("", "MainScene/uiPanel/PlayButton", 0.1f, "");
		press("", menus + "PlayMenu/PlayButton", 1f, "");
		Assert.Equal("Game", GameState.instance.currentScene.sceneName);

		// A save whose tutorial value is 0 has not finished it.
		File.WriteAllText(Play.prefsFile, "{\"tutorialVal\":0}");
		Play.boot(false);
		Assert.True(TutorialManager.instance.tutorialActive);
	}

	[Fact]
	public void aSpinAlreadyMadeSkipsTheSpinPages() {
		Play.boot();
		GameState.instance.me.unlockGacha("C_20");
		TutorialManager.instance.currentPageIndex = TutorialManager.instance.tutorialPages.FindIndex(page => page is TutorialPart_Gacha_01);
		TutorialManager.instance.openNextTutorialPage();
		Assert.Equal("Gacha_06", showing());
	}

	static void signIn() {
		Play.tap("MainScene", "onCalbeviaButtonClick");
		Play.tap("Calbevia/calbeviaCanvas/PnlLoginPortrait/inputEmail", "set_text", "mika@mail.example");
		Play.tap("Calbevia/calbeviaCanvas/PnlLoginPortrait/inputPassword", "set_text", "sushi123");
		Play.tap("Calbevia/calbeviaCanvas/PnlLoginPortrait", "Login");
		StubEngine.Run(5f);
	}

	[Fact]
	public void aCloudSaveLoadedOverANewPlayerEndsTheTutorial() {
		// A new player signing in without a cloud save keeps the tutorial and saves to the cloud.
		Play.boot();
		signIn();
		Assert.True(TutorialManager.instance.tutorialActive);
		// Another new player of the same account gets that save, and the tutorial ends for good.
		Play.prefsFile = Path.Combine(Path.GetTempPath(), "sushi-prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Play.boot(false);
		Assert.True(TutorialManager.instance.tutorialActive);
		signIn();
		Assert.False(TutorialManager.instance.tutorialActive);
		ObscuredPrefs.Reload();
		Assert.Equal(1, new SaveManager().getTutorialVal(GameState.instance.localSaveId));
	}
}
