/*
 * Drives a power-up selection step. On showing, it adds 6 diamonds and swaps powerDesc for a fixed
 * prompt, keeping the old text. It also dims and disables every button in toDeactivateGO and wires
 * each tick button to checkToNextPage. checkToNextPage re-enables the controls only when every
 * tick button shows an active PowerTick child. The play button calls toClosePage, which removes
 * the listeners, restores the prompt and closes the page through TutorialManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPart_22 : TutorialPage {
	public GameObject playButton;
	public List<GameObject> allToTicksGo;
	public List<GameObject> toDeactivateGO;
	public UnityEngine.UI.Text powerDesc;
	/// <summary>
	/// Holds powerDesc's text from before showPage so toClosePage can put it back.
	/// </summary>
	string prevString;

	public override void showPage()
	{
        GameState.instance.me.setDiamond(GameState.instance.me.diamond + 6);
		canClose = true;
		gameObject.SetActive(true);
		
		if (onShowPageFunc != null)
			onShowPageFunc(this);

		prevString = powerDesc.text;
		powerDesc.text = "Select All Power-Ups";

		for(int i = 0; i < allToTicksGo.Count; i++)
		{
			allToTicksGo[i].GetComponent<Button>().onClick.AddListener(()=>
			                                                           {
				checkToNextPage();
			});
		}

		for(int i = 0; i < toDeactivateGO.Count; i++)
		{
			// Dimming means half alpha on the Image, a non-interactable Button and every direct
			// child hidden.
			toDeactivateGO[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f); 
			toDeactivateGO[i].GetComponent<Button>().interactable = false;
			for(int j = 0; j < toDeactivateGO[i].transform.GetChildCount();j++)
			{
				toDeactivateGO[i].transform.GetChild(j).gameObject.SetActive(false);
			}
		}



		playButton.GetComponent<Button>().onClick.AddListener(()=>
		                                                      {
			toClosePage();
		});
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

	public void checkToNextPage()
	{
		int ticks = 0;
		// Each entry must have a child named PowerTick.
		foreach(GameObject go in allToTicksGo)
		{
			if(go.transform.Find("PowerTick").gameObject.activeSelf)
			{
				ticks ++;
			}
		}

		// For example, with 3 tick buttons and 2 ticks active, 2 is not 3, so the controls stay
		// dimmed. With an empty list, 0 equals 0 and they are enabled.
		if(ticks == allToTicksGo.Count)
		{
			for(int i = 0; i < toDeactivateGO.Count; i++)
			{
				// Full alpha, interactable again, and every direct child shown.
				toDeactivateGO[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
				toDeactivateGO[i].GetComponent<Button>().interactable = true;
				for(int j = 0; j < toDeactivateGO[i].transform.GetChildCount();j++)
				{
					toDeactivateGO[i].transform.GetChild(j).gameObject.SetActive(true);
				}
			}
		}
		else
		{			
			// This dims again, so unticking one power-up after enabling everything locks the
			// controls once more.
			for(int i = 0; i < toDeactivateGO.Count; i++)
			{
				toDeactivateGO[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.5f); 
				toDeactivateGO[i].GetComponent<Button>().interactable = false;
				for(int j = 0; j < toDeactivateGO[i].transform.GetChildCount();j++)
				{
					toDeactivateGO[i].transform.GetChild(j).gameObject.SetActive(false);
				}
			}
		}
	}


	public void toClosePage()
	{
		for(int i = 0; i < allToTicksGo.Count; i++)
		{
			allToTicksGo[i].GetComponent<Button>().onClick.RemoveAllListeners();
		}
		
		playButton.GetComponent<Button>().onClick.RemoveAllListeners();

		powerDesc.text = prevString;

		// This calls closePrevTutorialPage rather than opening a next page.
		TutorialManager.instance.closePrevTutorialPage();
	}

	public override void updateLocale(){
	}
}
