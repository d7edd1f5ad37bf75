/*
 * Holds one reward granted to the user, read from JSON by init. Its Id is kept as a string rather
 * than a number.
 */
using SimpleJSON;
using UnityEngine;

public class GnUserReward {

	public string id;
	public int amount;
	public string info;

	public GnUserReward()
	{

	}

	public void init(JSONNode json)
	{
		if(json["Id"]!=null)
		{
			this.id = (string)json["Id"];
		}

		if(json["Amount"]!=null)
		{
			this.amount = json["Amount"].AsInt;
		}

		if(json["Info"]!=null)
		{
			this.info = (string)json["Info"];
		}
	}
}
