/*
 * Moves interactableGO under this page as soon as it is shown, wires its button to toNextPage, and
 * swaps spinDescription to "FREE", saving the prior text. toNextPage removes the button's
 * listeners, returns the object to its saved parent, restores the description and advances.
 * closePage also returns the object to that parent, so both exit paths put it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPart_Gacha_03 : TutorialPage {
	GameObject originalParentGO;
	public GameObject interactableGO;

	public UnityEngine.UI.Text spinDescription;
	string prevDesc;

	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);

		if (onShowPageFunc != null)
			onShowPageFunc(this);
		
		// The parent is recorded before SetParent so it can be restored later.
		originalParentGO = interactableGO.transform.parent.gameObject;
		interactableGO.transform.SetParent(transform);
		interactableGO.GetComponent<Button>().onClick.AddListener(()=>
		                                                          {
			toNextPage();
		});

		// The old text is saved before it is overwritten and is restored only in toNextPage.
		prevDesc = spinDescription.text;
		spinDescription.text = "FREE";
	}
	
	public override void closePage()
	{
		if (canClose) {
			canClose = false;
			gameObject.SetActive(false);
			
			if (onHidePageFunc != null)
				onHidePageFunc(this);

			interactableGO.transform.SetParent(originalParentGO.transform);
		}
	}
	
	public void toNextPage()
	{
		
		interactableGO.GetComponent<Button>().onClick.RemoveAllListeners();
		// The object goes back to its parent before the manager is called, whether or not
		// closePage runs afterwards.
		interactableGO.transform.SetParent(originalParentGO.transform);
		spinDescription.text = prevDesc;
		
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}
	
	public override void updateLocale(){
		base.updateLocale();
	}
}
