/*
 * Tutorial page that, after its coroutine delay (0 seconds here), moves interactableGO under the
 * page and makes clicking it advance the tutorial. closePage returns the object to the parent the
 * coroutine recorded, so the coroutine must have run before the page closes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialPart_Part2_00 : TutorialPage
{
	GameObject originalParentGO;
	public GameObject interactableGO;
	
	public override void showPage()
	{
		canClose=true;
		gameObject.SetActive(true);
		if(onShowPageFunc != null)
			onShowPageFunc(this);

		// Even with 0 seconds, the reparenting and listener happen when the coroutine resumes, not
		// inside showPage.
		StartCoroutine(waitForPauseAnimation(0f));
	}
	
	IEnumerator waitForPauseAnimation(float length)
	{
		yield return new WaitForSeconds(length);
		
		originalParentGO = interactableGO.transform.parent.gameObject;
		interactableGO.transform.SetParent(transform);
		
		interactableGO.GetComponent<Button>().onClick.AddListener(() =>  {
			toNextPage();
		});
	}
	
	public override void closePage()
	{
		if(canClose)
		{
			canClose=false;
			gameObject.SetActive(false);
			if(onHidePageFunc != null)
				onHidePageFunc(this);
			
			interactableGO.transform.SetParent(originalParentGO.transform);
		}
	}
	
	public void toNextPage()
	{
		// Removes every click listener on the button, not only the one added here, before
		// TutorialManager moves on.
		interactableGO.GetComponent<Button>().onClick.RemoveAllListeners();
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}
	
	public override void updateLocale()
	{
		base.updateLocale();
		speechText.text = Language.Get("TUTORIAL_GACHA_CLOSE");
	}
}
