/*
 * Tutorial page that waits 0.5 seconds after showing, then reparents interactableGO under itself
 * and wires its click to advance. closePage puts it back under the recorded parent, which requires
 * the delay to have passed first; updateLocale leaves the text unchanged.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialPart_Part2_01 : TutorialPage
{
	GameObject originalParentGO;
	public GameObject interactableGO;
	
	public override void showPage()
	{
		canClose=true;
		gameObject.SetActive(true);
		if(onShowPageFunc != null)
			onShowPageFunc(this);

		// For half a second after showing, interactableGO stays under its old parent and clicks on
		// it are not yet wired to toNextPage.
		StartCoroutine(waitForPauseAnimation(0.5f));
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
		interactableGO.GetComponent<Button>().onClick.RemoveAllListeners();
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}
	
	public override void updateLocale()
	{
	}
}
