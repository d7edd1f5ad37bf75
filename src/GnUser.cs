/*
 * Holds the signed-in user's profile and balances, filled from JSON by init, and works out the
 * times used for the periodic gcoin reward.
 */
using SimpleJSON;
using UnityEngine;
using System;

public class GnUser
{
	public long id;
	public long gcoin;
	public string name;
	public string email;
	public int level;
	public int xp;
	public string gender;
	public int gcashGain;
	public int gcashRemain;
	public bool emailVerified;
	public string subscribe;
	
	/// <summary>
	/// Both reward times keep their previous values when LastRewardTime is absent.
	/// </summary>
	public double lastGcoinRewardTime;
	public int watchedToday;
	public double nextGcoinRewardTime;

	public GnUser()
	{
		
	}

	public void init(JSONNode json)
	{
		if(json["Id"]!=null)
		{
			this.id = json["Id"].AsLong;
		}

		if(json["SocialCoins"]!=null)
		{
			this.gcoin = json["SocialCoins"].AsLong;
		}

		if(json["Name"]!=null)
		{
			this.name = (string)json["Name"];
		}

		if(json["Email"]!=null)
		{
			this.email = (string)json["Email"];
		}

		if(json["Gender"]!=null)
		{
			this.gender = (string)json["Gender"];
		}

		if(json["Level"]!=null)
		{
			this.level = json["Level"].AsInt;
		}

		if(json["Xp"]!=null)
		{
			this.xp = json["Xp"].AsInt;
		}

		if(json["TotalGcashGain"]!=null)
		{
			this.gcashGain = json["TotalGcashGain"].AsInt;
		}

		if(json["TotalGcashRemain"]!=null)
		{
			this.gcashRemain = json["TotalGcashRemain"].AsInt;
		}

		if(json["EmailVerified"]!=null)
		{
			this.emailVerified = json["EmailVerified"].AsBool;
		}

		if(json["Subscribe"] != null)
		{
			this.subscribe = (string)json["Subscribe"];
		}

		// LastRewardTime is parsed with Convert.ToDateTime, which uses the current culture and
		// throws on text it cannot parse, and the result is turned into a Unix timestamp.
		// nextGcoinRewardTime is that value plus GCOINS_REWARD_INTERVAL, so 1000 with an interval
		// of 3600 gives 4600.
		if(json["LastRewardTime"]!=null)
		{
			string lastRewardTime = (string)json["LastRewardTime"];
			DateTime lastRewardDate = System.Convert.ToDateTime(lastRewardTime);
			this.lastGcoinRewardTime = Calbevia.DateTimeToUnixTimestamp(lastRewardDate);
			this.nextGcoinRewardTime = this.lastGcoinRewardTime + Calbevia.GCOINS_REWARD_INTERVAL;
		}

		if(json["WatchedToday"]!=null)
		{
			this.watchedToday = json["WatchedToday"].AsInt;
		}
	}
}
