/*
 * Tutorial page with no extra setup: showing activates it and calls the show callback, closePage
 * hides it once per show via canClose, and toNextPage lets TutorialManager close it and open the
 * next page.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPart_Gacha_05 : TutorialPage
{
	public override void showPage()
	{
		canClose=true;
		gameObject.SetActive(true);
		if(onShowPageFunc != null)
			onShowPageFunc(this);
	}

	public override void closePage()
	{
		if(canClose)
		{
			canClose=false;
			gameObject.SetActive(false);
			if(onHidePageFunc != null)
				onHidePageFunc(this);
		}
	}
	
	public void toNextPage()
	{
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}

	public override void updateLocale()
	{
		base.updateLocale();

		speechText.text = Language.Get("TUTORIAL_GACHA_3");
	}
}
