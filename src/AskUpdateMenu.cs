/*
 * Asks the player to update the game, reading and then clearing the pending request kind in
 * GameState before showing. A required update hides the close button and makes the back action do
 * nothing; an optional one allows closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskUpdateMenu : Menu {

	public Text titleText, descText;
	public Text buttonText;
	public AskUpdateEnum askUpdateEnum;
	public GameObject closeButton;

	public override void showMenu(){
		// Cleared at once so the same request is not shown again; the local copy drives the close
		// button and back handling.
		askUpdateEnum = GameState.instance.askUpdateEnum;
		GameState.instance.askUpdateEnum = AskUpdateEnum.None;
		base.showMenu ();

		switch (askUpdateEnum) {
		case AskUpdateEnum.RequiredUpdateGame:
			closeButton.SetActive (false);
			break;
		case AskUpdateEnum.OptionalUpdateGame:
			closeButton.SetActive (true);
			break;
		}
	}

	public void backCloseMenu(){
		if (askUpdateEnum == AskUpdateEnum.OptionalUpdateGame) {
			onCloseButtonClick();
		}
	}

	public override void closeMenu(string animationName){
		base.closeMenu (animationName);
	}

	public override void init(){
		base.init ();
	}

	public void onCloseButtonClick(){
		closeMenu ("MenuHideAnimation");
	}

	public void OnUpdateClick(){
		Application.OpenURL ("market://details?id=com.calbevia.sushi");
	}

	public override void updateLocale(){
		base.updateLocale ();
		descText.text = Language.Get ("UPDATE_GAME_MSG");
		buttonText.text = Language.Get ("UPDATE_NOW");
		titleText.text = Language.Get ("ALERT_TITLE");
	}
}
