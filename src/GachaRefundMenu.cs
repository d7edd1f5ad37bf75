/*
 * Localized notice dialog with a continue button; continuing or going back closes it with the
 * standard hide animation.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using UnityEngine.UI;

public class GachaRefundMenu : Menu {

	public Text descriptionText; 
	public Text continueButtonText;

	public void onContinueClick() {
		this.closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		this.onContinueClick();
	}

	public override void updateLocale() {
		this.descriptionText.text = Language.Get("REFUND_DESCRIPTION");
		this.continueButtonText.text = Language.Get("CONTINUE");
	}
}
