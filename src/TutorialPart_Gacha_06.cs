/*
 * Tutorial page that, while shown, moves interactableGO under its own transform and returns it to
 * its earlier parent in toNextPage. originalParentGO is set only by showPage, so showPage must run
 * before toNextPage; closePage alone leaves the object where it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPart_Gacha_06 : TutorialPage
{
	GameObject originalParentGO;
	public GameObject interactableGO;
	
	public override void showPage()
	{
		canClose=true;
		gameObject.SetActive(true);
		if(onShowPageFunc != null)
			onShowPageFunc(this);
		
		originalParentGO = interactableGO.transform.parent.gameObject;
		interactableGO.transform.SetParent(transform);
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
		interactableGO.transform.SetParent(originalParentGO.transform);
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}

	public override void updateLocale()
	{
		base.updateLocale();
		speechText.text = Language.Get("TUTORIAL_GACHA_4");	}
}
