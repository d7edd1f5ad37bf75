/*
 * Shows the coins from the last round, then leaves the game scene when the player continues or
 * presses back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultsMenu : Menu {
	public Text titleText;
	public Text coinsText;
	public Text continueButtonText;

	public override void showMenu() {
		// Filled on every show, so it reflects the most recent round.
		coinsText.text = GameUtil.formatInteger(GameState.instance.lastCoinsGained);
		base.showMenu();
	}

	public void onContinueButtonClick() {
		closeMenu("MenuHideAnimation");
		GameState.instance.gameScene.gamePlaySceneManager.leaveGameScene();
	}

	public void backCloseMenu() {
		onContinueButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("EARNINGS");
		continueButtonText.text = Language.Get("CONTINUE");
	}
}
