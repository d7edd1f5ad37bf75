/*
 * Holds one offer read from JSON by init, and sets each field only when its key is present.
 */
using SimpleJSON;
using UnityEngine;

public class GnOffer {

	public int id;
	public string name;
	public string bannerUrl;
	public string link;

	public GnOffer()
	{
		
	}

	public void init(JSONNode json)
	{
		if(json["Id"]!=null)
		{
			this.id = json["Id"].AsInt;
		}

		if(json["Name"]!=null)
		{
			this.name = (string)json["Name"];
		}

		// The banner name from BannerPot is appended to a fixed asset base URL.
		if(json["BannerPot"]!=null)
		{
			this.bannerUrl = "https://assets.example/offers/" + (string)json["BannerPot"];
		}

		if(json["Link"]!=null)
		{
			this.link = (string)json["Link"];
		}  
	}
}
