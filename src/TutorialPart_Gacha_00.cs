/*
 * Shows a gacha intro page and waits 0.6 seconds before taking over interactableGO. After the
 * wait, the object is moved under this page and its button wired to toNextPage. toNextPage removes
 * that button's listeners and advances, and closePage moves the object back under the parent it
 * had before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPart_Gacha_00 : TutorialPage {
	GameObject originalParentGO;
	public GameObject interactableGO;

	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);

		if (onShowPageFunc != null)
			onShowPageFunc(this);

		// The delay is passed in as 0.6 seconds, and the reparent and listener happen only after
		// it.
		StartCoroutine(waitForPauseAnimation(0.6f));
	}

	IEnumerator waitForPauseAnimation(float length)
	{
		yield return new WaitForSeconds(length);
		// The current parent is saved before the move so closePage can return the object to it.
		originalParentGO = interactableGO.transform.parent.gameObject;
		interactableGO.transform.SetParent(transform);
		interactableGO.GetComponent<Button>().onClick.AddListener(()=>
		                                                          {
			toNextPage();
		});
	}
	
	public override void closePage()
	{
		if (canClose) {
			canClose = false;
			gameObject.SetActive(false);

			if (onHidePageFunc != null)
				onHidePageFunc(this);

			// The parent is restored after the hide callback, and only when canClose was still
			// true.
			interactableGO.transform.SetParent(originalParentGO.transform);
		}
	}
	
	public void toNextPage()
	{

		// This removes every listener on the button, not only the one added here.
		interactableGO.GetComponent<Button>().onClick.RemoveAllListeners();

		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}

	public override void updateLocale(){
		base.updateLocale();
		speechText.text = Language.Get("TUTORIAL_GACHA_0");
	}
}
