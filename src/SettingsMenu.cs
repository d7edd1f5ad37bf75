/*
 * Lets the player set music and effects volume, turn notifications on or off, pick a language,
 * open the Google Play achievements and fetch the cloud save. Each slider handler writes its value
 * to the player's data and to AudioManager, so a change is heard at once and is kept with the
 * player's settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : Menu {
	public Text titleText;
	public Text bgmLabelText;
	public Text effectsLabelText;
	public Text notificationsLabelText;
	public Text languageButtonText;
	public Text googlePlayButtonText;
	public Text loadDataButtonText;
	public Slider bgmSlider;
	public Slider effectsSlider;
	public Toggle notificationsToggle;

	/// <summary>
	/// The controls are set from the player's data each time the menu opens.
	/// </summary>
	public override void showMenu() {
		bgmSlider.value = GameState.instance.me.bgmVolume;
		effectsSlider.value = GameState.instance.me.effectsVolume;
		notificationsToggle.isOn = GameState.instance.me.enableNotifications;
		base.showMenu();
	}

	public void onBgmSliderChanged() {
		GameState.instance.me.setBgmVolume(bgmSlider.value);
		AudioManager.Instance.SetBgmVolume(bgmSlider.value);
	}

	public void onEffectsSliderChanged() {
		GameState.instance.me.setEffectsVolume(effectsSlider.value);
		AudioManager.Instance.SetSfxVolume(effectsSlider.value);
	}

	public void onNotificationsButtonClick() {
		// Flips the stored setting instead of reading the toggle, then sets the toggle from the
		// result, so the toggle ends on the stored value.
		GameState.instance.me.setEnableNotifications(!GameState.instance.me.enableNotifications);
		notificationsToggle.isOn = GameState.instance.me.enableNotifications;
	}

	public void onLanguageButtonClick() {
		MenuManager.instance.languageMenu.showMenu();
	}

	/// <summary>
	/// onGooglePlayConnectionResultReceived lifts the blocker and unlocks the achievements already
	/// held.
	/// </summary>
	public void onGooglePlayButtonClick() {
		// When already connected the achievements open at once; otherwise the screen is blocked
		// while the connection is attempted.
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.instance.ShowAchievementsUI();
		} else {
			MenuManager.instance.blockerHideAll(true, true);
			GooglePlayConnection.instance.connect();
		}
	}

	/// <summary>
	/// Fetches the cloud save, which SaveDataMenu then offers beside this device's.
	/// </summary>
	public void onLoadDataButtonClick() {
		// onRetrieveDataError is passed in as the handler for a failed fetch.
		GameState.instance.retrieveDataFromServer(GameState.instance.onRetrieveDataError);
	}

	public void onCloseButtonClick() {
		closeMenu("MenuHideAnimation");
	}

	public void backCloseMenu() {
		onCloseButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("SETTINGS");
		bgmLabelText.text = Language.Get("MUSIC");
		effectsLabelText.text = Language.Get("SOUND_EFFECTS");
		notificationsLabelText.text = Language.Get("NOTIFICATIONS");
		languageButtonText.text = Language.Get("SELECT_LANGUAGE");
		googlePlayButtonText.text = Language.Get("GOOGLE_PLAY_ACHIEVEMENTS");
		loadDataButtonText.text = Language.Get("LOAD_SAVE_DATA");
	}
}
