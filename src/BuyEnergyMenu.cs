/*
 * Offers energy when the player runs out, either as a fixed purchase of five energy for diamonds
 * or as a rewarded video while today's video count allows. Both paths close the menu. The purchase
 * changes diamonds and energy locally before saving them to the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyEnergyMenu : Menu {
	public Text titleText;
	public Text buyDescriptionText;
	public Text buyButtonText;
	public Text videoDescriptionText;
	public Text videoButtonText;
	public GameObject videoButton;

	/// <summary>
	/// The video is offered only while today's count is under the daily limit.
	/// </summary>
	public override void showMenu() {
		// The comparison is strict, so once today's count equals the limit the video button and
		// its description both stay hidden.
		bool offerVideo = GameState.instance.me.getTodayVideoForEnergyCount() < GameState.VIDEO_FOR_ENERGY_DAILY_LIMIT;
		videoButton.SetActive(offerVideo);
		videoDescriptionText.gameObject.SetActive(offerVideo);
		base.showMenu();
	}

	/// <summary>
	/// Five energy for diamonds; without enough diamonds the diamond store opens instead.
	/// </summary>
	public void onBuyButtonClick() {
		if (GameState.instance.me.diamond >= GameState.FIVE_ENERGY_DIAMOND_COST) {
			GameState.instance.me.setDiamond(GameState.instance.me.diamond - GameState.FIVE_ENERGY_DIAMOND_COST);
			GameState.instance.me.setEnergy(GameState.instance.me.energy + 5);
			GameState.instance.saveDataToServer(0, true);
			closeMenu("MenuHideAnimation");
		} else {
			MenuManager.instance.buyDiamondMenu.showMenu();
		}
	}

	public void onVideoButtonClick() {
		closeMenu("MenuHideAnimation");
		GameState.instance.showVideoAdForEnergy();
	}

	public void onCloseButtonClick() {
		closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		onCloseButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("OUT_OF_ENERGY");
		// The format gets the amount 5 first and the diamond cost second, so the localized text's
		// placeholders are filled in that order.
		buyDescriptionText.text = string.Format(Language.Get("BUY_FIVE_ENERGY"), 5, GameState.FIVE_ENERGY_DIAMOND_COST);
		buyButtonText.text = GameUtil.formatInteger(GameState.FIVE_ENERGY_DIAMOND_COST);
		videoDescriptionText.text = string.Format(Language.Get("VIDEO_REWARD_ENERGY"), 1);
		videoButtonText.text = Language.Get("WATCH_VIDEO");
	}
}
