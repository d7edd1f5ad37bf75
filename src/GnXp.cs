/*
 * Holds level and experience values read from JSON by init, and sets each field only when its key
 * is present.
 */
using SimpleJSON;
using UnityEngine;

public class GnXp
{
	public int level;
	public int xp;
	public int baseXp;

	public GnXp()
	{
		
	}

	public void init(JSONNode json)
	{
		if(json["Level"]!=null)
		{
			this.level = json["Level"].AsInt;
		}

		if(json["Xp"]!=null)
		{
			this.xp = json["Xp"].AsInt;
		}

		if(json["BaseXp"]!=null)
		{
			this.baseXp = json["BaseXp"].AsInt;
		}
	}
}
