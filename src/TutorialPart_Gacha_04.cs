/*
 * Tutorial page that activates itself on show and wires the accept button to advance the tutorial;
 * canClose makes closePage run its hide step once per show.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialPart_Gacha_04 : TutorialPage
{
	public GameObject gachaAcceptBtn;

	public override void showPage()
	{
		canClose=true;
		gameObject.SetActive(true);
		if(onShowPageFunc != null)
			onShowPageFunc(this);

		gachaAcceptBtn.GetComponent<Button>().onClick.AddListener(() =>  {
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
		}
	}

	public void toClosePage()
	{
		TutorialManager.instance.closePrevTutorialPage();
	}

	public void toNextPage()
	{
		// Clears the click listener added in showPage, and any others on the button, so listeners
		// do not pile up across shows.
		gachaAcceptBtn.GetComponent<Button>().onClick.RemoveAllListeners();
		TutorialManager.instance.closePrevOpenNextTutorialPage();
	}

	public override void updateLocale()
	{
	}
}
