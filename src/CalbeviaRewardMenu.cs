/*
 * Shows a reward prompt for one achievement config. The title depends on the requirement kind, and
 * the visible buttons depend on whether the player already holds a Calbevia access token. Login
 * and redeem clicks go through an optional callback that the owner assigns, and redeem also opens
 * the free gcoin panel. Closing uses the base Menu hide animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalbeviaRewardMenu : Menu {
	public delegate void ShowCalbeviaUI();
	public ShowCalbeviaUI showCalbeviaUIFunc;

	public Text titleText;
	public Text descriptionText;
	public GameObject loginButton;
	public GameObject closeButton;
	public GameObject redeemButton;
	public GameObject continueButton;
	public Text loginButtonText;
	public Text closeButtonText;
	public Text redeemButtonText;
	public Text continueButtonText;

	/// <summary>
	/// When the id is Empty, no text or button is touched, so whatever the previous showing set
	/// stays visible, and the base showMenu still runs.
	/// </summary>
	public void showMenu(AchievementConfigId achievementConfigId){
		if (achievementConfigId != AchievementConfigId.Empty) {
			if (AchievementCollection.achievementConfigs.ContainsKey (achievementConfigId)) {
				AchievementConfig config = AchievementCollection.achievementConfigs [achievementConfigId];
				// Only COIN and GACHA set the title, and any other key leaves the earlier title in
				// place. COIN runs the value through GameUtil.formatInteger, while GACHA passes
				// the raw number.
				switch (config.requireKey) {
				case AchievementRequireKey.COIN:
					titleText.text = string.Format (Language.Get ("SAVE_UP_COINS"), GameUtil.formatInteger (config.requireValue));
					break;
				case AchievementRequireKey.GACHA:
					titleText.text = string.Format (Language.Get ("UNLOCKED_CUSTOMER_COUNT"), config.requireValue);
					break;
				}
				// A non-null token counts as logged in, so only redeem is shown. Otherwise login
				// and a "no thanks" close button are shown, and the description invites the player
				// to log in.
				if (GameState.instance.me.calbeviaAccessToken != null) {
					loginButton.SetActive (false);
					closeButton.SetActive (false);
					redeemButton.SetActive (true);
					continueButton.SetActive (false);
					descriptionText.text = string.Format (Language.Get ("ACHIEVEMENT_REDEEM_GCOIN_MSG"), GameUtil.formatInteger (config.gcoinAmount));
				} else {
					redeemButton.SetActive (false);
					continueButton.SetActive (false);
					loginButton.SetActive (true);
					closeButton.SetActive (true);
					closeButtonText.text = Language.Get ("NO_THANKS");
					descriptionText.text = string.Format (Language.Get ("ACHIEVEMENT_LOGIN_REDEEM_GCOIN_MSG"), GameUtil.formatInteger (config.gcoinAmount));
				}
			} else {
				// For an id missing from the collection, only the continue button is shown, and
				// title and description keep their earlier text.
				continueButton.SetActive (true);
				redeemButton.SetActive (false);
				loginButton.SetActive (false);
				closeButton.SetActive (false);
			}
		}
		base.showMenu ();
	}

	public void onCloseButtonClick(){
		// If the menu has no Animator, Menu.closeMenu closes at once instead of animating.
		closeMenu ("MenuHideAnimation");
	}

	public void backCloseMenu(){
		onCloseButtonClick ();
	}

	public void onLoginClick(){
		if (showCalbeviaUIFunc != null) {
			showCalbeviaUIFunc();
		}
	}

	/// <summary>
	/// The panel call runs even when no UI callback is set, so Calbevia.Instance and its pnlMain
	/// must already exist.
	/// </summary>
	public void onRedeemClick(){
		if (showCalbeviaUIFunc != null) {
			showCalbeviaUIFunc();
		}
		Calbevia.Instance.pnlMain.DisplayFreeGcoins ();
	}

	/// <summary>
	/// This hides rather than overrides Menu.updateLocale, so a call made through a Menu reference
	/// runs the empty base method instead.
	/// </summary>
	public void updateLocale(){
		loginButtonText.text = Language.Get ("LOGIN");
		closeButtonText.text = Language.Get ("NO_THANKS");
		continueButtonText.text = Language.Get ("CLOSE");
		redeemButtonText.text = Language.Get ("REDEEM");
	}
}
