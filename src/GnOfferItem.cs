/*
 * UI entry for an offer banner that opens its link when clicked.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GnOfferItem : MonoBehaviour {

	public RawImage banner;
	public String link;

	public void OnOffersLinkClicked()
	{
		// A null or empty link does nothing.
		if(!string.IsNullOrEmpty(link))
		{
			Resources.UnloadUnusedAssets();
			Application.OpenURL(link);
		}
	}
}
