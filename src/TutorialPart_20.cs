/*
 * Hides the share and replay buttons while shown and wires interactableGO's button to advance the
 * tutorial. toNextPage removes all of that button's click listeners before advancing, and
 * closePage shows the two buttons again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPart_20 : TutorialPage {
	GameObject originalParentGO;
	public GameObject interactableGO;

	public GameObject toHideShareButton;
	public GameObject toHideRePlayButton;

	public override void showPage()
	{
		canClose = true;
		gameObject.SetActive(true);
		
		if (onShowPageFunc != null)
			onShowPageFunc(this);

		toHideShareButton.SetActive(false);
		toHideRePlayButton.SetActive(false);

		// Each call to showPage adds one more listener; toNextPage clears them with
		// RemoveAllListeners.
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

			// The buttons are restored only when canClose is still true.
			toHideShareButton.SetActive(true);
			toHideRePlayButton.SetActive(true);
		}
	}
	
	public void toNextPage()
	{
		
		interactableGO.GetComponent<Button>().onClick.RemoveAllListeners();
		
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}
	
	/// <summary>
	/// Left empty, so the base updateLocale is not called for this page.
	/// </summary>
	public override void updateLocale(){
	}
}
