/*
 * Links the user to a game on a platform, with both fields read from JSON by init.
 */
using SimpleJSON;
using UnityEngine;

public class GnUserGame
{
	public int gameId;
	public string platform;

	public GnUserGame()
	{
		
	}

	public void init(JSONNode json)
	{
		if(json["GameId"]!=null)
		{
			this.gameId = json["GameId"].AsInt;
		}

		if(json["Platform"]!=null)
		{
			this.platform = (string)json["Platform"];
		}
	}

}
