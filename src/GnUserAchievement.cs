/*
 * Records one achievement a user has earned in a game, read from JSON by init. The record and user
 * ids are 64-bit, while achievementId is an int.
 */
using SimpleJSON;
using UnityEngine;

public class GnUserAchievement
{
	public long id;
	public long userId;
	public int gameId;
	public int achievementId;

	public GnUserAchievement()
	{
		
	}

	public void init(JSONNode json)
	{
		if(json["Id"]!=null)
		{
			this.id = json["Id"].AsLong;
		}

		if(json["UserId"]!=null)
		{
			this.userId = json["UserId"].AsLong;
		}

		if(json["GameId"]!=null)
		{
			this.gameId = json["GameId"].AsInt;
		}

		if(json["AchievementId"]!=null)
		{
			this.achievementId = json["AchievementId"].AsInt;
		}
	}

}
