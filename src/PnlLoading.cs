/*
 * Shows or hides the loading panel and, while it is shown, animates a localized please-wait
 * message with cycling dots.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PnlLoading : MonoBehaviour {

	public Text txtLoading;

	public void ShowPanel(bool showPanel)
	{
		// Hiding always works, but showing happens only while Calbevia.Instance.isOpen is true.
		// The animation starts only if the object ended up active, and it is stopped first so that
		// only one loop runs.
		if((Calbevia.Instance.isOpen && showPanel) || (!showPanel))
		{
			gameObject.SetActive(showPanel);
		}

		if(showPanel)
		{
			if(gameObject.activeSelf)
			{
				StopCoroutine("animateLoadingText");
				StartCoroutine("animateLoadingText");
			}
		}
		else
		{
			StopCoroutine("animateLoadingText");
		}
	}

	public void UpdateLocale()
	{
	}

	private IEnumerator animateLoadingText()
	{
		int i = 0;

		while(true)
		{
			switch(i%3)
			{
			case 0:
				// Non-breaking spaces pad each frame to three dot positions so the text length
				// stays fixed.
				txtLoading.text = GnLanguage.Get("PLEASE_WAIT")+" .\u00A0\u00A0";
				break;
			case 1:
				txtLoading.text = GnLanguage.Get("PLEASE_WAIT")+" ..\u00A0";
				break;
			case 2:
				txtLoading.text = GnLanguage.Get("PLEASE_WAIT")+" ...";
				break;
			}

			i++;

			yield return new WaitForSeconds(0.5f);
		}
	}
}
