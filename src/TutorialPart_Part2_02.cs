/*
 * Tutorial page that waits 1 second before reparenting interactableGO under itself and wiring its
 * click to advance. closePage restores the parent recorded after the delay, so it relies on that
 * second having passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialPart_Part2_02 : TutorialPage
{
	GameObject originalParentGO;
	public GameObject interactableGO;
	
	public override void showPage()
	{
		canClose=true;
		gameObject.SetActive(true);
		if(onShowPageFunc != null)
			onShowPageFunc(this);
		
		StartCoroutine(waitForPauseAnimation(1f));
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
		// The next page opens through the manager's delayed call with 2 seconds, unlike the other
		// pages' immediate handoff.
		TutorialManager.instance.closePrevOpenNextTutorialPageWithDelay(2f);
	}
	
	public override void updateLocale()
	{
	}
}
