/*
 * Asks whether the player enjoys the app and routes the answer: yes closes this menu and opens the
 * rating prompt, and no opens the feedback prompt instead.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class AskEnjoyingMenu : Menu {
    public Text titleText;
    public Text descriptionText;
    public Text yesButtonText;
    public Text noButtonText;

    public void onYesButtonClick() {
        closeMenu("MenuHideAnimation");
        MenuManager.instance.askRatingMenu.showMenu();
    }

    public void onNoButtonClick() {
        closeMenu("MenuHideAnimation");
        MenuManager.instance.askFeedBackMenu.showMenu();
    }

    /// <summary>
    /// The back action counts as a yes, so backing out still leads to the rating prompt.
    /// </summary>
    public void backCloseMenu() {
        onYesButtonClick();
    }

    public override void updateLocale() {
        titleText.text = Language.Get("ENJOYING_APP");
        descriptionText.text = Language.Get("ASK_ENJOYING_DESCRIPTION");
        yesButtonText.text = Language.Get("YES") + "!";
        noButtonText.text = Language.Get("NOT_REALLY");
    }
}
