using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuyCoinMenu : Menu {
	public Text titleText;
	public Text[] packNameTexts;
	public Text[] packCostTexts;

	private List<CoinConfig> coinConfigs;

	/// <summary>
	/// One row a coin pack of CoinCollection, in its order.
	/// </summary>
	public override void showMenu() {
		coinConfigs = new List<CoinConfig>(CoinCollection.coinConfigs.Values);
		for (int i = 0; i < coinConfigs.Count; i++) {
			packNameTexts[i].text = coinConfigs[i].name;
			packCostTexts[i].text = GameUtil.formatInteger(coinConfigs[i].diamondCost);
		}
		base.showMenu();
	}

	/// <summary>
	/// Coins are bought with diamonds; without enough diamonds the diamond store opens instead.
	/// </summary>
	public void onBuyButtonClick(int index) {
		CoinConfig coinConfig = coinConfigs[index];
		if (GameState.instance.me.diamond >= coinConfig.diamondCost) {
			GameState.instance.me.setDiamond(GameState.instance.me.diamond - coinConfig.diamondCost);
			GameState.instance.me.setCoins(GameState.instance.me.coins + coinConfig.zenyValue);
			GameState.instance.saveDataToServer(0, true);
			closeMenu("MenuHideAnimation");
		} else {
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
		titleText.text = Language.Get("BUY_COINS");
	}
}
