/*
 * Holds one locale entry of a game, copied field by field from a JSON object by init.
 */
using SimpleJSON;
using UnityEngine;

public class GnLocale
{
	public int id;
	public int gameId;
	public string localeId;
	public int hasInterface;
	public int hasAudio;
	public int hasSubtitle;

	public GnLocale()
	{
		
	}

	/// <summary>
	/// Only keys present in the JSON overwrite fields, so calling init again with fewer keys keeps
	/// the earlier values.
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

		if(json["LocaleId"]!=null)
		{
			this.localeId = (string)json["LocaleId"];
		}
			
		if(json["Interface"]!=null)
		{
			this.hasInterface = json["Interface"].AsInt;
		}

		if(json["Audio"]!=null)
		{
			this.hasAudio = json["Audio"].AsInt;
		}
			
		if(json["Subtitle"]!=null)
		{
			this.hasSubtitle = json["Subtitle"].AsInt;
		}
	}

}
