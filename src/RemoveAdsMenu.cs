/*
 * Sells ad removal for GameState.REMOVE_ADS_DIAMOND_COST diamonds and sends a player who is short
 * of diamonds to the diamond store.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsMenu : Menu {
	public Text titleText;
	public Text descriptionText;
	public Text buyButtonText;
	public Text closeButtonText;

	/// <summary>
	/// The ads go for good for diamonds; without enough diamonds the diamond store opens instead.
	/// </summary>
	public void onBuyButtonClick() {
		// A balance equal to the cost is enough and leaves zero diamonds.
		if (GameState.instance.me.diamond >= GameState.REMOVE_ADS_DIAMOND_COST) {
			// The diamonds are taken and the flag is set before saveDataToServer, so the save that
			// goes out carries both the lower balance and the removal.
			GameState.instance.me.setDiamond(GameState.instance.me.diamond - GameState.REMOVE_ADS_DIAMOND_COST);
			GameState.instance.me.setHasRemovedAds(true);
			GameState.instance.removeInterstitialAd();
			GameState.instance.showBannerAd(false);
			MenuManager.instance.buyDiamondMenu.updateAdsText();
			GameState.instance.saveDataToServer(0, true);
			closeMenu("MenuHideAnimation");
		} else {
			// This menu closes first, then the store opens in its place.
			closeMenu("MenuHideAnimation");
			MenuManager.instance.buyDiamondMenu.showMenu();
		}
	}

	public void onCloseButtonClick() {
		closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		onCloseButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("REMOVE_ADS");
		descriptionText.text = string.Format(Language.Get("REMOVE_ADS_FOR_DIAMONDS"), GameUtil.formatInteger(GameState.REMOVE_ADS_DIAMOND_COST));
		buyButtonText.text = GameUtil.formatInteger(GameState.REMOVE_ADS_DIAMOND_COST);
		closeButtonText.text = Language.Get("NO_THANKS");
	}
}
