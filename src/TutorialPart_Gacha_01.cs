/*
 * A plain gacha text page: showing activates it, and toNextPage asks TutorialManager to close this
 * page and open the next.
 */
using UnityEngine;

public class TutorialPart_Gacha_01 : TutorialPage {
	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);
		
		if (onShowPageFunc != null)
			onShowPageFunc(this);
	}
	
	public override void closePage()
	{
		if (canClose) {
			canClose = false;
			gameObject.SetActive(false);
			
			if (onHidePageFunc != null)
				onHidePageFunc(this);
		}
	}
	
	public void toNextPage()
	{
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}

	public override void updateLocale(){
		base.updateLocale();
		// Only the speech text is localised on this page.
		speechText.text = Language.Get("TUTORIAL_GACHA_1");
	}
}
