/*
 * Tutorial page that lifts interactableGO under itself when shown and hands it back to the
 * recorded parent in toNextPage before advancing. Because only showPage records originalParentGO,
 * toNextPage needs a prior showPage; closePage does not move the object back.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPart_Gacha_07 : TutorialPage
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
		speechText.text = Language.Get("TUTORIAL_GACHA_5");
	}
}
