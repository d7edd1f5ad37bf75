/*
 * Plays rounds through the game scene by sending the handlers that touches, swipes and combo boxes
 * would call, and running frames for the animations. It reads the score from the scene manager and
 * its on-screen indicator. While a splash or the pause menu is up, timeScale is 0, so the stub
 * engine skips FixedUpdate and physics. The first test follows one round from Play to the results
 * and back to the main scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Support;

// A round of play: the main scene's Play, the seated customers and their info, the board's pop-ups and coins, the results.
public class RoundTest {

	/// <summary>
	/// Finds the customer seated under a placeholder; a seat with no customer child throws here.
	/// </summary>
	static CCommon customer(GameObject seat) {
		return seat.transform.Find("Customer(Clone)").GetComponent<CCommon>();
	}

	[Fact]
	public void aRoundScoresBillsCoinsAndCombosAndCreditsThemAsCoins() {
		PlayerData me = boot(",\"playCount\":3");
		Play.tap("MainScene", "onPlayButtonClick");
		GamePlaySceneManager gpsm = GameState.instance.gameScene.gamePlaySceneManager;
		// Play spends one energy, going to 4 here, switches to the Game scene and starts the
		// regeneration timer.
		Assert.Equal((4, "Game"), (me.energy, GameState.instance.currentScene.sceneName));
		Assert.True(GameState.instance.nextEnergyRegenTimestamp > 0);
		Assert.True(gpsm.splashStart.activeSelf && Time.timeScale == 0);
		Play.tap(GPSM, "continueGame");
		// One second of frames, 30 steps, seats a customer in each of the four seats, all
		// different.
		StubEngine.Run(1f);
		GameObject[] seats = { gpsm.ph_0, gpsm.ph_1, gpsm.ph_2, gpsm.ph_3 };
		Assert.Equal(4, seats.Select(seat => customer(seat).id).Distinct().Count());

		// The first tap targets the seat, the second shows its customer.
		Play.tap(GPSM + "/ph_1", "onCustomerPress");
		Assert.True(gpsm.ph_1.transform.Find("targetImg").gameObject.activeSelf && !gpsm.ph_0.transform.Find("targetImg").gameObject.activeSelf);
		// The first tap also stores the seat as the game manager's target placeholder.
		Assert.Same(gpsm.ph_1, JSFUtils.gm.stmPlaceHolder);
		Play.tap(GPSM + "/ph_1", "onCustomerPress");
		CCommon diner = customer(gpsm.ph_1);
		GachaConfig card = GachaCollection.gachaConfigs[diner.id];
		string info = Play.show(menus + "CharacterInfoMenu");
		// The info menu shows the card's values at level 1 from GachaCollection.
		foreach (string text in new[] { "nameText: " + card.name, "levelValueText: 1/30", "appetiteValueText: " + GachaCollection.getLife(card, 1),
			"billValueText: " + GachaCollection.getBill(card, 1), "abilityValueText: " + card.getAbilityDescription() }) {
			Assert.Contains(text, info);
		}
		Play.key();
		Assert.False(MenuManager.instance.characterInfoMenu.gameObject.activeSelf);

		Play.tap(GPSM + "/ph_1/Damage", "display", 3);
		Assert.Contains("damageTextDisplay: 3", Play.show(GPSM + "/ph_1"));
		StubEngine.Run(1f);
		// The damage number disappears within one second of frames.
		Assert.DoesNotContain("damageTextDisplay", Play.show(GPSM + "/ph_1"));
		int bill = diner.pointValue;
		Play.tap(GPSM + "/ph_1/Damage", "custMinusHealth", diner.life - 1);
		Assert.Equal(0, gpsm.score);
		// Damage of life − 1 scores nothing; the last point serves the customer, adds its bill and
		// seats a new one. The old CCommon then compares equal to null, as a destroyed Unity
		// object does.
		Play.tap(GPSM + "/ph_1/Damage", "custMinusHealth", 1f);
		Assert.Equal(bill, gpsm.score);
		Assert.NotEqual(diner.id, customer(gpsm.ph_1).id);
		Assert.True(diner == null);
		// Six seconds let the spawned coins finish and be removed; the indicator then shows the
		// bill.
		StubEngine.Run(6f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("SpawnCoin"));
		Assert.Equal(bill.ToString(), GameState.instance.gameScene.scoreIndicator.text);

		for (int i = 0; i < 4; i++) {
			Play.tap("GameScene/JSFGameManager", "swipeOf", 3);
		}
		// Four swipes of 3, then a combo break, add 80 to the score.
		Play.tap(GPSM + "/comboBox", "comboBreakShow");
		int total = bill + 80;
		Assert.Equal(total.ToString(), GameState.instance.gameScene.scoreIndicator.text);

		Play.tap("GameScene", "endGame");
		StubEngine.Run(3f);
		Assert.Contains("coinsText: " + total, Play.show(menus + "ResultsMenu"));
		// The round credits its total as coins and ranking score and adds one play.
		Assert.Equal((total, 4, 0, total), (me.coins, me.playCount, me.isAskRating, me.rankingScore));
		Play.tap(menus + "ResultsMenu", "onContinueButtonClick");
		StubEngine.Run(1f);
		Assert.Equal("Main", GameState.instance.currentScene.sceneName);
		Assert.Contains("coinsText: " + total, Play.show("MenuManager/CoinPanel"));
		// After this round, with playCount now 4, the main scene asks whether the player enjoys
		// the game.
		Assert.True(MenuManager.instance.askEnjoyingMenu.gameObject.activeSelf);
	}

	[Fact]
	public void combosAreCappedAt500ChainsAddTheirLengthAndTheOrbMakesABomb() {
		boot(",\"playCount\":0");
		GamePlaySceneManager gpsm = play();
		ComboPopUp combo = gpsm.comboBox.GetComponent<ComboPopUp>();
		JSFGameManager gm = JSFUtils.gm;
		// Sets the combo directly, breaks it and returns the score gained; the assert checks that
		// the animated score caught up at once.
		Func<int, int> comboBreak = count => {
			int before = gpsm.score;
			gm.currentCombo = count;
			combo.comboBreakShow();
			Assert.Equal(gpsm.score, (int)gpsm.animScore);
			return gpsm.score - before;
		};
		// A combo of 1 gives 5 and sends no orb.
		Assert.Equal(5, comboBreak(1));
		// Only a shown combo of 2 or more sends an orb.
		combo.createPowerPiece();
		Assert.Empty(GameObject.FindGameObjectsWithTag("PuzzlePowerAnimation"));
		// The orb flies from beside the switched-off combo box and turns a piece into a bomb.
		Assert.Equal(45, comboBreak(3));
		Assert.False(gpsm.comboBox.activeSelf);
		combo.createPowerPiece();
		Assert.Single(GameObject.FindGameObjectsWithTag("PuzzlePowerAnimation"));
		StubEngine.Run(1f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("PuzzlePowerAnimation"));
		Assert.Single(gm.board.Cast<JSFBoard>(), board => board.pd is JSFBombPiece);
		// Combos of 10 and 11 both give the cap of 500, and a combo of 0 gives nothing.
		Assert.Equal((500, 500, 0), (comboBreak(10), comboBreak(11), comboBreak(0)));

		// A combo shows 3 s after the last swipe, with the combo reached by then.
		int score = gpsm.score;
		Play.tap("GameScene/JSFGameManager", "swipeOf", 3);
		Play.tap(GPSM + "/comboBox", "comboShow");
		Play.tap("GameScene/JSFGameManager", "swipeOf", 3);
		// The combo shows 3 s after the last swipe: after 2.5 s nothing is scored, and by 3.5 s
		// the combo of two swipes adds 20.
		StubEngine.Run(2.5f);
		Assert.Equal(score, gpsm.score);
		StubEngine.Run(1f);
		Assert.Equal(score + 20, gpsm.score);

		Play.tap(GPSM + "/chainBox", "chainShow");
		// A chain adds its length: 3 here.
		Assert.Equal(score + 23, gpsm.score);
	}

	[Fact]
	public void pausingResumesAndLeavingCountsNothingThenPlayWithoutEnergyOffersMore() {
		PlayerData me = boot(",\"playCount\":5,\"energy\":1");
		GamePlaySceneManager gpsm = play();
		Play.tap(GPSM, "startNoMoveAnim");
		// The no-move splash stops time the same way the start splash does.
		Assert.True(gpsm.splashNoMove.activeSelf && Time.timeScale == 0);
		Play.tap(GPSM, "continueFromNoMoveSplash");
		Play.tap(GPSM, "pauseGame");
		Assert.True(MenuManager.instance.pauseMenu.gameObject.activeSelf && Time.timeScale == 0);
		// Paused, the board takes no swipe and a chain scores nothing; resumed, they score.
		Play.tap("GameScene/JSFGameManager", "swipeOf", 4);
		Play.tap(GPSM + "/chainBox", "chainShow");
		Assert.Equal(0, gpsm.score);
		Play.tap(menus + "PauseMenu", "onResumeButtonClick");
		Assert.Equal(1, Time.timeScale);
		Play.tap("GameScene/JSFGameManager", "swipeOf", 4);
		Play.tap(GPSM + "/chainBox", "chainShow");
		Assert.Equal(4, gpsm.score);

		Play.tap(GPSM, "pauseGame");
		Play.tap(menus + "PauseMenu", "onLeaveButtonClick");
		StubEngine.Run(1f);
		// Leaving mid-round keeps the spent energy, now 0, and does not count a play.
		Assert.Equal(("Main", 0, 5), (GameState.instance.currentScene.sceneName, me.energy, me.playCount));
		Play.tap("MainScene", "onPlayButtonClick");
		// With no energy, Play opens the buy-energy menu and stays in Main.
		Assert.True(MenuManager.instance.buyEnergyMenu.gameObject.activeSelf);
		Assert.Equal("Main", GameState.instance.currentScene.sceneName);
	}
}
