/*
 * Settles a clash between the cloud save and this device's save. showMenu lays out the coins,
 * diamonds and save time of each side. Keeping the server's side loads its data into the local
 * save slot and refreshes the game from it. Keeping the local side pushes it to the server.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class SaveDataMenu : Menu {
	public Text titleText;
	public Text serverTitleText;
	public Text serverCoinsText;
	public Text serverDiamondText;
	public Text serverSaveTimeText;
	public Text localTitleText;
	public Text localCoinsText;
	public Text localDiamondText;
	public Text localSaveTimeText;
	public Text keepServerButtonText;
	public Text keepLocalButtonText;

	/// <summary>
	/// Kept from showMenu so onKeepServerButtonClick can load it; it is null until the menu is
	/// first shown.
	/// </summary>
	private JSONNode serverData;

	/// <summary>
	/// Shows the server's save beside this device's, so the player can keep either.
	/// </summary>
	public void showMenu(JSONNode serverData) {
		this.serverData = serverData;
		showData(serverData, serverCoinsText, serverDiamondText, serverSaveTimeText);
		// The local side is read back from the save stored under localSaveId, turned into JSON and
		// parsed, so showData handles it the same way as the server's.
		showData(JSON.Parse(SaveManager.convertDataToJson(GameState.instance.localSaveId)), localCoinsText, localDiamondText, localSaveTimeText);
		base.showMenu();
	}

	private void showData(JSONNode data, Text coinsText, Text diamondText, Text saveTimeText) {
		coinsText.text = GameUtil.formatInteger(data[SaveManager.KEY_COINS].AsInt);
		diamondText.text = GameUtil.formatInteger(data[SaveManager.KEY_DIAMOND].AsInt);
		// A save never sent to the server has no time.
		if (data[SaveManager.KEY_LAST_SAVE_TIMESTAMP] != null) {
			saveTimeText.text = GameUtil.convertTimestampToString(data[SaveManager.KEY_LAST_SAVE_TIMESTAMP].AsInt);
		} else {
			saveTimeText.text = "-";
		}
	}

	/// <summary>
	/// The server's save replaces this device's, and is then saved back so both sides share this
	/// device's save id.
	/// </summary>
	public void onKeepServerButtonClick() {
		closeMenu("MenuHideAnimation");
		SaveManager.loadDataFromJson(GameState.instance.localSaveId, serverData);
		// The player data is reloaded from the overwritten slot first; only then are audio, gacha,
		// counters, energy and texts refreshed, since each reads from GameState.instance.me.
		GameState.instance.me.loadLocalData();
		AudioManager.Instance.SetBgmVolume(GameState.instance.me.bgmVolume);
		AudioManager.Instance.SetSfxVolume(GameState.instance.me.effectsVolume);
		MenuManager.instance.gachaMenu.init();
		MenuManager.instance.updateCoinsAmountDisplay();
		MenuManager.instance.updateDiamondAmountDisplay();
		MenuManager.instance.energyPanel.updateEnergyAmountDisplay();
		GameState.instance.updateLocale();
		GameState.instance.saveDataToServer(1, true);
	}

	public void onKeepLocalButtonClick() {
		closeMenu("MenuHideAnimation");
		// Only the second argument differs from the keep-server path's save call.
		GameState.instance.saveDataToServer(1, false);
	}

	public void backCloseMenu() {
		closeMenu("MenuHideAnimation");
	}

	public override void updateLocale() {
		titleText.text = Language.Get("CHOOSE_SAVE_DATA");
		serverTitleText.text = Language.Get("SERVER_DATA");
		localTitleText.text = Language.Get("LOCAL_DATA");
		keepServerButtonText.text = Language.Get("KEEP_SERVER_DATA");
		keepLocalButtonText.text = Language.Get("KEEP_LOCAL_DATA");
	}
}
