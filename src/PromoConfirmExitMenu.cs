/*
 * Asks the player to confirm leaving the game and can show a banner that opens gameExitBannerLink
 * when tapped; yes quits the application, while no and the back handler both close the menu with
 * its hide animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoConfirmExitMenu : Menu {
	public string gameExitBannerLink;
	public string gameExitBannerAttachment;
	public RawImage texture;

	public Text descriptionText;
	public Text yesButtonText;
	public Text noButtonText;

	/// <summary>
	/// The banner shows only once initGameExitBannerDataCB has given it a link and a picture.
	/// </summary>
	public override void showMenu() {
		texture.gameObject.SetActive(gameExitBannerLink != null);
		base.showMenu();
	}

	public void onBannerClick() {
		// Reached only by tapping the banner, which showMenu hides while the link is null.
		Application.OpenURL(gameExitBannerLink);
	}

	public void onYesButtonClick() {
		Application.Quit();
	}

	public void onNoButtonClick() {
		closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		onNoButtonClick();
	}

	public override void updateLocale() {
		descriptionText.text = Language.Get("EXIT_GAME_MSG");
		yesButtonText.text = Language.Get("YES");
		noButtonText.text = Language.Get("NO");
	}
}
