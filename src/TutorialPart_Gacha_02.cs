/*
 * Shows a gacha text page but jumps ahead if the player's unlocked gacha count is already above
 * numberOfUniqueCharBeforeGacha. Otherwise, toNextPage advances one page as usual.
 */
using UnityEngine;

public class TutorialPart_Gacha_02 : TutorialPage {

	/// <summary>
	/// Set in the inspector; a higher gacha count than this value triggers the skip.
	/// </summary>
	public int numberOfUniqueCharBeforeGacha;

	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);
		
		if (onShowPageFunc != null)
			onShowPageFunc(this);
		
		//This is used to check if the user already spinned once
		if(GameState.instance.me.getGachaUnlockedCount() > numberOfUniqueCharBeforeGacha){
			// For example, with this set to 4 and a count of 5, the page calls skipByPages(3)
			// right after showing. A count of 4 shows the page normally.
			toSkipPage();
		}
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

	public void toSkipPage()
	{
		//Skip
		TutorialManager.instance.skipByPages(3);
	}

	public override void updateLocale(){
		base.updateLocale();
		speechText.text = Language.Get("TUTORIAL_GACHA_2");
	}
}
