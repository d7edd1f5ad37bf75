/*
 * Lets the player choose the interface language. init ticks the toggle that matches the saved
 * locale, and each button handler passes a fixed LocaleConfigId to a single routine. That routine
 * stores the choice, reinitialises localisation, pushes updateLocale through the game state and
 * closes the menu. The locale in force when the menu opens is recorded on show.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageMenu : Menu {
	public Text languageTitle;

	public Toggle englishToggle;
	public Toggle scnToggle;
	public Toggle tcnToggle;
	public Toggle spanishToggle;
	public Toggle jpToggle;

	public Toggle indToggle;
	public Toggle koToggle;
	public Toggle thToggle;

	private LocaleConfigId initialLocale;
	public override void showMenu ()
	{
		base.showMenu();
		// The locale is recorded after the base show, so it holds the value that was active when
		// the menu became visible.
		initialLocale = GameState.instance.me.localeConfigId;
	}

	public void backCloseMenu(){
		closeMenu("MenuHideAnimation");
	}
	public override void init(){
		base.init ();

		// A locale not listed here leaves every toggle in its scene-set state.
		switch (GameState.instance.me.localeConfigId) {
		case LocaleConfigId.English:
			englishToggle.isOn=true;
			break;
		case LocaleConfigId.ChineseSimplified:
			scnToggle.isOn=true;
			break;
		case LocaleConfigId.ChineseTraditional:
			tcnToggle.isOn=true;
			break;
		case LocaleConfigId.Japanese:
			jpToggle.isOn=true;
			break;
		case LocaleConfigId.Spanish:
			spanishToggle.isOn=true;
			break;
		case LocaleConfigId.Indonesian:
			indToggle.isOn=true;
			break;
		case LocaleConfigId.Korean:
			koToggle.isOn=true;
			break;
		case LocaleConfigId.Thai:
			thToggle.isOn=true;
			break;
		default:
			break;
		}
	}
	public override void updateLocale ()
	{
		base.updateLocale ();
		languageTitle.text = Language.Get ("SELECT_LANGUAGE");
	}
	#region Button methods
	/// <summary>
	/// These handlers are meant to be bound to the buttons and differ only in the LocaleConfigId
	/// they pass on.
	/// </summary>
	public void englishBtn(){
		onLanguageSelected (LocaleConfigId.English);
	}
	public void SCNBtn(){
		onLanguageSelected(LocaleConfigId.ChineseSimplified);
	}
	public void TCNBtn(){
		onLanguageSelected(LocaleConfigId.ChineseTraditional);
	}
	public void ESPBtn(){
		onLanguageSelected(LocaleConfigId.Spanish);
	}
	public void JPBtn(){
		onLanguageSelected(LocaleConfigId.Japanese);
	}
	public void INDBtn(){
		onLanguageSelected(LocaleConfigId.Indonesian);
	}
	public void KOBtn(){
		onLanguageSelected(LocaleConfigId.Korean);
	}
	public void THBtn(){
		onLanguageSelected(LocaleConfigId.Thai);
	}

	private void onLanguageSelected(LocaleConfigId localeConfigId){
		// The locale is stored before localisation is reinitialised and before texts are
		// refreshed, and the menu closes only after the refresh has been requested.
		GameState.instance.me.setLocale(localeConfigId);
		LocalizationManager.instance.init();
		GameState.instance.updateLocale();
		closeMenu("MenuHideAnimation");


	}
	#endregion
}
