using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuyDiamondMenu : Menu {
	public delegate void DoFriendsButtonClick();
	public DoFriendsButtonClick doFriendsButtonClickFunc;

	public Text titleText;
	public Text[] packDiamondTexts;
	public Text[] packPriceTexts;
	public Text adsText;
	public GameObject removeAdsButton;

	private List<IAPConfig> iapConfigs;

	/// <summary>
	/// One row a diamond pack of IAPCollection, in its order, with its diamonds and price.
	/// </summary>
	public override void showMenu() {
		iapConfigs = new List<IAPConfig>(IAPCollection.iapConfigs.Values);
		for (int i = 0; i < iapConfigs.Count; i++) {
			packDiamondTexts[i].text = GameUtil.formatInteger(iapConfigs[i].diamondValue);
			packPriceTexts[i].text = "$" + iapConfigs[i].usdPrice;
		}
		updateAdsText();
		base.showMenu();
	}

	/// <summary>
	/// The diamonds are added only when the store reports the purchase complete (IAPManager's
	/// onBoughtFunc).
	/// </summary>
	public void onBuyButtonClick(int index) {
		IAPManager.instance.buyItem(iapConfigs[index]);
	}

	/// <summary>
	/// Offers to remove the ads for diamonds until they are removed.
	/// </summary>
	public void updateAdsText() {
		adsText.text = string.Format(Language.Get("REMOVE_ADS_FOR_DIAMONDS"), GameUtil.formatInteger(GameState.REMOVE_ADS_DIAMOND_COST));
		removeAdsButton.SetActive(!GameState.instance.me.hasRemovedAds);
	}

	public void onRemoveAdsButtonClick() {
		MenuManager.instance.removeAdsMenu.showMenu();
	}

	public void onCloseButtonClick() {
		closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		onCloseButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("BUY_DIAMONDS");
	}
}
