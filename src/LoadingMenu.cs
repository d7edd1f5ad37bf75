/*
 * Shows a loading screen with a random translated tip. When its animation ends it closes and
 * switches to the scene given to showMenu. init has to run first because it builds the tip list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingMenu : Menu {
	public Texture loadingScreenEN;
	public Texture loadingScreenKOR;


	private Scene sceneToLoad;
	private List<string> loadingTips;
	public Text tipText;

	public override void init ()
	{
		base.init ();
		loadingTips=new List<string>();
		loadingTips.Add("LOADING_TIP_1");
		loadingTips.Add("LOADING_TIP_2");
		loadingTips.Add("LOADING_TIP_3");
		loadingTips.Add("LOADING_TIP_4");
		loadingTips.Add("LOADING_TIP_5");
		loadingTips.Add("LOADING_TIP_6");
		loadingTips.Add("LOADING_TIP_7");
		loadingTips.Add("LOADING_TIP_8");
		loadingTips.Add("LOADING_TIP_12");

	}
	public void showMenu(Scene sceneToLoad){
		this.sceneToLoad = sceneToLoad;
		// Random.Range with ints excludes the upper bound, so this picks an index from 0 to 8
		// across the nine tip keys.
		int tipIndex = UnityEngine.Random.Range (0, loadingTips.Count);
		// The HTML apostrophe entity is replaced with a plain apostrophe before display.
		tipText.text = Language.Get (loadingTips [tipIndex]).Replace ("&#39;", "'");
		base.showMenu ();
	}

	public void onAnimationEnded(){
		closeMenu (null);
		// With a null scene the menu just closes, and unused assets are released only after a real
		// scene switch.
		if (sceneToLoad != null) {
			GameState.instance.doGoToScene(sceneToLoad);
			Resources.UnloadUnusedAssets ();
		}
	}

	public void updateLocale(){
		LocaleConfigId localeId = GameState.instance.me.localeConfigId;

		// The Korean locale gets the Korean background, and every other locale falls back to the
		// English one.
		switch (localeId) {
		case LocaleConfigId.Korean:
			GetComponent<RawImage>().texture = loadingScreenKOR;
			break;
		default:
			GetComponent<RawImage>().texture = loadingScreenEN;
			break;
		}
	}
}
