using UnityEngine;
using UnityEngine.UI;

public class ThanksMenu : Menu {
	public Text titleText;
	public Text descriptionText;
	public Text continueButtonText;

	public void showMenu(ThanksEnum thanksEnum, int amount) {
		switch (thanksEnum) {
		case ThanksEnum.GiveRatingDiamonds:
			descriptionText.text = string.Format(Language.Get("THANKS_RATING_DIAMONDS"), GameUtil.formatInteger(amount));
			break;
		default:
			descriptionText.text = string.Format(Language.Get("THANKS_RECEIVE_DIAMONDS"), GameUtil.formatInteger(amount));
			break;
		}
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
