/*
 * Holds one platform entry of a game, with a title and URL, filled from JSON by init.
 */
using SimpleJSON;
using UnityEngine;

public class GnPlatform
{
	public int id;
	public int gameId;
	public string platform;
	public string title;
	public string url;

	public GnPlatform()
	{
		
	}

	/// <summary>
	/// Keys missing from the JSON leave their fields unchanged rather than cleared.
	/// </summary>
	public void init(JSONNode json)
	{
		if(json["Id"]!=null)
		{
			this.id = json["Id"].AsInt;
		}

		if(json["GameId"]!=null)
		{
			this.gameId = json["GameId"].AsInt;
		}

		if(json["Platform"]!=null)
		{
			this.platform = (string)json["Platform"];
		}

		if(json["Title"]!=null)
		{
			this.title = (string)json["Title"];
		}

		if(json["Url"]!=null)
		{
			this.url = (string)json["Url"];
		}
	}

}
