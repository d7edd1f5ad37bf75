/*
 * Thanks the player for diamonds. GiveRatingDiamonds picks the rating text and any other value
 * picks the plain receive text, with the formatted amount put in; continue and back both close the
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThanksMenu : Menu {
	public Text titleText;
	public Text descriptionText;
	public Text continueButtonText;

	public void showMenu(ThanksEnum thanksEnum, int amount) {
		string key = thanksEnum == ThanksEnum.GiveRatingDiamonds ? "THANKS_RATING_DIAMONDS" : "THANKS_RECEIVE_DIAMONDS";
		descriptionText.text = string.Format(Language.Get(key), GameUtil.formatInteger(amount));
		base.showMenu();
	}

	public void onContinueButtonClick() {
		closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		onContinueButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("THANK_YOU");
		continueButtonText.text = Language.Get("CONTINUE");
	}
}
