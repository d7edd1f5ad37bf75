/*
 * Holds one purchasable shop item read from JSON by init. When their key is absent, the two costs,
 * the received amount, the description and both locale keys are reset to zero or an empty string,
 * so a reused object keeps no earlier price or text. The other fields keep their earlier values.
 * iconUrl is derived from Icon, so the two are set together.
 */
using SimpleJSON;
using UnityEngine;

public class GnPurchase {

	public int id;
	public string itemKey;
	public int gameId;
	public int costGcoin;
	public int costGcash;
	public string icon;
	public string iconUrl;
	public string name;
	public string nameLocaleKey;
	public string description;
	public string descriptionLocaleKey;
	public int receiveAmt;
	public string receiveUnit;
	public int displayOrder;

	public GnPurchase()
	{
		
	}

	public void init(JSONNode json)
	{
		if(json["Id"]!=null)
		{
			this.id = json["Id"].AsInt;
		}

		if(json["ItemKey"]!=null)
		{
			this.itemKey = (string)json["ItemKey"];
		}

		if(json["GameId"]!=null)
		{
			this.gameId = json["GameId"].AsInt;
		}

		// GnShopItem reads these costs in order: a positive costGcoin wins over costGcash, and if
		// neither is positive the buy button is hidden.
		if(json["CostGcoin"]!=null)
		{
			this.costGcoin = json["CostGcoin"].AsInt;
		}
		else
		{
			this.costGcoin = 0;
		}

		if(json["CostGcash"]!=null)
		{
			this.costGcash = json["CostGcash"].AsInt;
		}
		else
		{
			this.costGcash = 0;
		}

		if(json["Icon"]!=null)
		{
			this.icon = (string)json["Icon"];
			// For example, an Icon of "gem.png" gives a URL ending in "/redeem/gem.png".
			this.iconUrl = "https://assets.example/redeem/" + this.icon;
		}

		if(json["Name"]!=null)
		{
			this.name = (string)json["Name"];
		}

		if(json["NameLocaleKey"]!=null)
		{
			this.nameLocaleKey = (string)json["NameLocaleKey"];
		}
		else
		{
			this.nameLocaleKey = string.Empty;
		}

		if(json["Description"]!=null)
		{
			this.description = (string)json["Description"];
		}
		else
		{
			this.description = string.Empty;
		}

		if(json["DescriptionLocaleKey"]!=null)
		{
			this.descriptionLocaleKey = (string)json["DescriptionLocaleKey"];
		}
		else
		{
			this.descriptionLocaleKey = string.Empty;
		}

		if(json["ReceiveAmt"]!=null)
		{
			this.receiveAmt = json["ReceiveAmt"].AsInt;
		}
		else
		{
			this.receiveAmt = 0;
		}

		if(json["ReceiveUnit"]!=null)
		{
			this.receiveUnit = (string)json["ReceiveUnit"];
		}

		if(json["DisplayOrder"]!=null)
		{
			this.displayOrder = json["DisplayOrder"].AsInt;
		}
	}
}
