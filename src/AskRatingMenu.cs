/*
 * Rating prompt reached from the enjoyment question. Rating grants the diamond reward and full
 * energy, saves to the server and opens the store page, while declining only records that the
 * player was asked and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class AskRatingMenu : Menu {
    public Text titleText;
    public Text descriptionText;
    public Text rateButtonText;
    public Text laterButtonText;
    public Text noThanksButtonText;

    public void onRateButtonClick() {
        GameState.instance.me.setIsAskRating(1);
        GameState.instance.me.setDiamond(GameState.instance.me.diamond + GameState.GIVE_RATING_DIAMOND_REWARD);
        GameState.instance.me.setEnergy(GameState.instance.me.energyCapacity);
        closeMenu("MenuHideAnimation");
		// The overwrite flag is cleared before saving. saveDataToServer gets 1 here and 0 when
		// declining, and both paths first mark the player as asked.
		GameState.instance.askedToOverwriteData = false;
        GameState.instance.saveDataToServer(1, true);
        Application.OpenURL("market://details?id=com.example.game");
		GameState.instance.me.setShowRewardMsgForRating(2);
		MenuManager.instance.thanksMenu.showMenu(ThanksEnum.GiveRatingDiamonds, GameState.GIVE_RATING_DIAMOND_REWARD);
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
        // The localized text gets two newlines as its first format argument, which splits the
        // message with a blank line.
        descriptionText.text = string.Format(Language.Get("IF_ENJOY_PLEASE_RATE_RECEIVE_DIAMOND"), "\n\n");
        rateButtonText.text = Language.Get("RATE_NOW");
        laterButtonText.text = Language.Get("LATER");
        noThanksButtonText.text = Language.Get("NO_THANKS");
    }
}
