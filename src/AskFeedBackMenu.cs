/*
 * A prompt asking the player for feedback. Both buttons record the asking as answered with
 * setIsAskRating(1), close the menu and save to the server. The feedback button then also opens
 * the Calbevia portal on its help panel. The back action takes the no-thanks path.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskFeedBackMenu : Menu {
	public Text titleText;
	public Text descriptionText;
	public Text feedbackButtonText;
	public Text noThanksButtonText;

	/// <summary>
	/// Feedback is written in the portal's help form; either answer ends the asking for good.
	/// </summary>
	public void onFeedbackButtonClick() {
		GameState.instance.me.setIsAskRating(1);
		closeMenu("MenuHideAnimation");
		GameState.instance.saveDataToServer(0, true);
		Calbevia.Instance.Open();
		Calbevia.Instance.pnlMain.DisplayHelp();
	}

	public void onNoThanksButtonClick() {
		GameState.instance.me.setIsAskRating(1);
		closeMenu("MenuHideAnimation");
		GameState.instance.saveDataToServer(0, true);
	}

	public void backCloseMenu() {
		onNoThanksButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("ENJOYING_APP");
		descriptionText.text = Language.Get("ASK_FEEDBACK_DESCRIPTION");
		feedbackButtonText.text = Language.Get("SEND_FEEDBACK");
		noThanksButtonText.text = Language.Get("NO_THANKS");
	}
}
