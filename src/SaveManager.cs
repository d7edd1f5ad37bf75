/*
 * Stores a player's progress, currency, settings and social data in ObscuredPrefs, the anti-cheat
 * counterpart of Unity's PlayerPrefs. Every storage key is the caller's localSaveId followed by
 * one of the constant suffixes declared below. Scalars are stored directly as ints, floats, bools
 * or strings. Collections such as gachas, abilities, achievements, energy requests and ranking
 * entries are stored as JSON array text, which matching get methods rebuild into dictionaries or
 * lists. The static pair convertDataToJson and loadDataFromJson bundle a fixed subset of keys into
 * one JSON object and write such an object back. Each getter checks HasKey first and returns a
 * default when the key is absent, and only getServerSaveId writes its default back.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/*
	Serialises and deserialises data using JSON

*/
public class SaveManager {
	SimpleJSON.JSONClass json = new SimpleJSON.JSONClass();

	// KEYS start - start of "PlayerPref" Keys
	public static string KEY_HAS_LOGIN_TO_GOOGLE = "loginToGoogle";
	/// <summary>
	/// Each constant is a suffix, not a full key. Every method appends it to localSaveId, so a
	/// localSaveId of "p1" with KEY_COINS gives the stored key "p1coins". Changing a constant's
	/// text leaves values already stored under the old text unreachable.
	/// </summary>
	public static string KEY_CALBEVIA_ACCESS_TOKEN = "calbeviaAccessToken";
	public static string KEY_SERVER_SAVE_ID = "serverSaveId";
	public static string KEY_HAS_DATA_TO_SAVE = "hasDataToSave";

	/// <summary>
	/// convertDataToJson and loadDataFromJson never carry these ranking keys. The same holds for
	/// the login, access token, server save id and data-to-save keys above and the video gacha date
	/// key below. All of them are read and written only through their own accessors.
	/// </summary>
	public static string KEY_RANKING_PORTAL_ID = "rankingPortalId";
	public static string KEY_HAS_UNSAVED_RANKING_SCORE = "hasUnsavedRankingScore";
	public static string KEY_RANKING_DATAS = "rankingDatas";
	public static string KEY_RANKING_REWARD_DATA = "rankingRewardData";
	public static string KEY_RANKING_TIME_LEFT = "rankingTimeLeft";
	public static string KEY_RANKING_RECEIVED_TIME = "rankingReceivedTime";
	public static string KEY_RANKING_SCORE = "rankingScore";
	public static string KEY_RANKING_HIGH_SCORE = "highScore";


	public static string KEY_FIRST_LOGIN_VIDEO_GACHA_DATE = "videoGacha";	

	public static string KEY_COINS = "coins";
	public static string KEY_DIAMOND = "diamond";
	public static string KEY_ENERGY = "energy";
	public static string KEY_ENERGY_CAPACITY = "energyCap";
	public static string KEY_REGEN_STARTED_TIMESTAMP = "regenStartTime"; // if -1, there is no timer for the regen
	public static string KEY_LAST_SAVE_TIMESTAMP = "lastSaveTime";
	public static string KEY_GACHAS = "gachas";
	public static string KEY_INVITED_FRIENDS = "invitedFriends";
	public static string KEY_ENERGY_REQUESTS = "energyRequests";

	public static string KEY_HAS_MADE_PURCHASE = "madePurchase";
	public static string KEY_PLAY_COUNT = "playCount";

	public static string KEY_ACHIEVEMENTS = "achievements";
	public static string KEY_SHOWN_CALBEVIA_ACHIEVEMENTS = "shownGnAchievements";
	public static string KEY_ABILITIES = "abilities";
	public static string KEY_ASK_RATING = "askRating";
	public static string KEY_SHOW_REWARD_MSG_FOR_RATING = "showRewardMsgForRating";
	public static string KEY_HAS_SHOWN_REMOVE_ADS_MENU = "shownRemoveAdsMenu";
	public static string KEY_HAS_REMOVED_ADS = "removedAds";

	public static string KEY_LOCALE = "locale";
	public static string KEY_ENABLE_NOTIFICATIONS = "enableNotifications";
	public static string KEY_BGM_VOLUME = "bgmVolume";
	public static string KEY_EFFECTS_VOLUME = "effectsVolume";
	public static string KEY_TUTORIAL = "tutorialVal";

	public static string KEY_VIDEO_FOR_ENERGY_TIMESTAMP = "videoForEnergyTimestamp";
	public static string KEY_VIDEO_FOR_ENERGY_COUNT = "videoForEnergyCount";
	// KEYS end - end of "PlayerPref" Keys

	public static string convertDataToJson(string localSaveId) {
		// Adds a field only when its key exists for localSaveId, so a fresh save exports an empty
		// object rather than one filled with getter defaults. Field names are the bare key
		// constants without the localSaveId prefix. loadDataFromJson takes its own localSaveId, so
		// the exported text can be loaded under a different prefix.
		SimpleJSON.JSONClass data = new SimpleJSON.JSONClass();

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_COINS)) {
			data[KEY_COINS].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_COINS);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_DIAMOND)) {
			data[KEY_DIAMOND].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_DIAMOND);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_ENERGY)) {
			data[KEY_ENERGY].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_ENERGY);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_ENERGY_CAPACITY)) {
			data[KEY_ENERGY_CAPACITY].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_ENERGY_CAPACITY);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_REGEN_STARTED_TIMESTAMP)) {
			// The int is copied as is, so the -1 "no regen timer" value survives the export.
			data[KEY_REGEN_STARTED_TIMESTAMP].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_REGEN_STARTED_TIMESTAMP);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_LAST_SAVE_TIMESTAMP)) {
			data[KEY_LAST_SAVE_TIMESTAMP].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_LAST_SAVE_TIMESTAMP);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_GACHAS)) {
			string gachaData = ObscuredPrefs.GetString(localSaveId + SaveManager.KEY_GACHAS);
			// Collection keys hold JSON array text. The text is parsed and embedded as a real
			// array node, so the export nests arrays instead of quoted strings. Invited friends,
			// energy requests, achievements, abilities and shown achievements below follow the
			// same pattern.
			data[KEY_GACHAS] = JSON.Parse(gachaData).AsArray;
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_INVITED_FRIENDS)) {
			string invitedFriends = ObscuredPrefs.GetString(localSaveId + SaveManager.KEY_INVITED_FRIENDS);
			data[KEY_INVITED_FRIENDS] = JSON.Parse(invitedFriends).AsArray;
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_ENERGY_REQUESTS)) {
			string energyRequests = ObscuredPrefs.GetString(localSaveId + SaveManager.KEY_ENERGY_REQUESTS);
			data[KEY_ENERGY_REQUESTS] = JSON.Parse(energyRequests).AsArray;
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_HAS_MADE_PURCHASE)) {
			// Each field is read with the same ObscuredPrefs type it is written with: bool via
			// GetBool, the two volumes via GetFloat, the rest via GetInt. loadDataFromJson then
			// writes each one back with the matching setter type.
			data[KEY_HAS_MADE_PURCHASE].AsBool = ObscuredPrefs.GetBool(localSaveId + SaveManager.KEY_HAS_MADE_PURCHASE);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_HAS_SHOWN_REMOVE_ADS_MENU)) {
			data[KEY_HAS_SHOWN_REMOVE_ADS_MENU].AsBool = ObscuredPrefs.GetBool(localSaveId + SaveManager.KEY_HAS_SHOWN_REMOVE_ADS_MENU);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_HAS_REMOVED_ADS)) {
			data[KEY_HAS_REMOVED_ADS].AsBool = ObscuredPrefs.GetBool(localSaveId + SaveManager.KEY_HAS_REMOVED_ADS);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_PLAY_COUNT)) {
			data[KEY_PLAY_COUNT].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_PLAY_COUNT);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_ACHIEVEMENTS)) {
			string achievementData = ObscuredPrefs.GetString(localSaveId + SaveManager.KEY_ACHIEVEMENTS);
			data[KEY_ACHIEVEMENTS] = JSON.Parse(achievementData).AsArray;
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_ABILITIES)) {
			string abilityData = ObscuredPrefs.GetString(localSaveId + SaveManager.KEY_ABILITIES);
			data[KEY_ABILITIES] = JSON.Parse(abilityData).AsArray;
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_SHOWN_CALBEVIA_ACHIEVEMENTS)) {
			string achievementData = ObscuredPrefs.GetString(localSaveId + SaveManager.KEY_SHOWN_CALBEVIA_ACHIEVEMENTS);
			data[KEY_SHOWN_CALBEVIA_ACHIEVEMENTS] = JSON.Parse(achievementData).AsArray;
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_LOCALE)) {
			data[KEY_LOCALE].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_LOCALE);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_ENABLE_NOTIFICATIONS)) {
			data[KEY_ENABLE_NOTIFICATIONS].AsBool = ObscuredPrefs.GetBool(localSaveId + SaveManager.KEY_ENABLE_NOTIFICATIONS);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_BGM_VOLUME)) {
			data[KEY_BGM_VOLUME].AsFloat = ObscuredPrefs.GetFloat(localSaveId + SaveManager.KEY_BGM_VOLUME);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_EFFECTS_VOLUME)) {
			data[KEY_EFFECTS_VOLUME].AsFloat = ObscuredPrefs.GetFloat(localSaveId + SaveManager.KEY_EFFECTS_VOLUME);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_TUTORIAL)) {
			data[KEY_TUTORIAL].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_TUTORIAL);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_ASK_RATING)) {
			data[KEY_ASK_RATING].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_ASK_RATING);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_SHOW_REWARD_MSG_FOR_RATING)) {
			data[KEY_SHOW_REWARD_MSG_FOR_RATING].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_SHOW_REWARD_MSG_FOR_RATING);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_VIDEO_FOR_ENERGY_TIMESTAMP)) {
			data[KEY_VIDEO_FOR_ENERGY_TIMESTAMP].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_VIDEO_FOR_ENERGY_TIMESTAMP);
		}

		if (ObscuredPrefs.HasKey(localSaveId + SaveManager.KEY_VIDEO_FOR_ENERGY_COUNT)) {
			data[KEY_VIDEO_FOR_ENERGY_COUNT].AsInt = ObscuredPrefs.GetInt(localSaveId + SaveManager.KEY_VIDEO_FOR_ENERGY_COUNT);
		}

		// The result is JSON text keyed by the constants' strings, the form loadDataFromJson
		// expects once parsed into a node.
		return data.ToString();
	}

	/// <summary>
	/// Writes each recognised field of data into ObscuredPrefs under localSaveId. A field missing
	/// from data reads back from SimpleJSON as a node that compares equal to null, so it is
	/// skipped. The existing local value for that key stays as it was instead of being deleted,
	/// which means loading a partial object merges into the current state.
	/// </summary>
	public static void loadDataFromJson(string localSaveId, SimpleJSON.JSONNode data) {
		if (data[KEY_COINS] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_COINS, data[KEY_COINS].AsInt);
		}

		if (data[KEY_DIAMOND] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_DIAMOND, data[KEY_DIAMOND].AsInt);
		}

		if (data[KEY_ENERGY] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_ENERGY, data[KEY_ENERGY].AsInt);
		}

		if (data[KEY_ENERGY_CAPACITY] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_ENERGY_CAPACITY, data[KEY_ENERGY_CAPACITY].AsInt);
		}

		if (data[KEY_REGEN_STARTED_TIMESTAMP] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_REGEN_STARTED_TIMESTAMP, data[KEY_REGEN_STARTED_TIMESTAMP].AsInt);
		}

		if (data[KEY_LAST_SAVE_TIMESTAMP] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_LAST_SAVE_TIMESTAMP, data[KEY_LAST_SAVE_TIMESTAMP].AsInt);
		}

		if (data[KEY_GACHAS] != null) {
			// Array fields are turned back into JSON text with ToString. This is the string form
			// that getGachas and the other collection getters parse.
			ObscuredPrefs.SetString(localSaveId + SaveManager.KEY_GACHAS, data[KEY_GACHAS].ToString());
		}

		if (data[KEY_INVITED_FRIENDS] != null) {
			ObscuredPrefs.SetString(localSaveId + SaveManager.KEY_INVITED_FRIENDS, data[KEY_INVITED_FRIENDS].ToString());
		}

		if (data[KEY_ENERGY_REQUESTS] != null) {
			ObscuredPrefs.SetString(localSaveId + SaveManager.KEY_ENERGY_REQUESTS, data[KEY_ENERGY_REQUESTS].ToString());
		}

		if (data[KEY_HAS_MADE_PURCHASE] != null) {
			// Values are read with AsBool, AsInt or AsFloat, so a field holding an unexpected type
			// is converted by SimpleJSON instead of being rejected.
			ObscuredPrefs.SetBool(localSaveId + SaveManager.KEY_HAS_MADE_PURCHASE, data[KEY_HAS_MADE_PURCHASE].AsBool);
		}

		if (data[KEY_HAS_SHOWN_REMOVE_ADS_MENU] != null) {
			ObscuredPrefs.SetBool(localSaveId + SaveManager.KEY_HAS_SHOWN_REMOVE_ADS_MENU, data[KEY_HAS_SHOWN_REMOVE_ADS_MENU].AsBool);
		}

		if (data[KEY_HAS_REMOVED_ADS] != null) {
			ObscuredPrefs.SetBool(localSaveId + SaveManager.KEY_HAS_REMOVED_ADS, data[KEY_HAS_REMOVED_ADS].AsBool);
		}

		if (data[KEY_PLAY_COUNT] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_PLAY_COUNT, data[KEY_PLAY_COUNT].AsInt);
		}

		if (data[KEY_ACHIEVEMENTS] != null) {
			ObscuredPrefs.SetString(localSaveId + SaveManager.KEY_ACHIEVEMENTS, data[KEY_ACHIEVEMENTS].ToString());
		}

		if (data[KEY_ABILITIES] != null) {
			ObscuredPrefs.SetString(localSaveId + SaveManager.KEY_ABILITIES, data[KEY_ABILITIES].ToString());
		}

		if (data[KEY_SHOWN_CALBEVIA_ACHIEVEMENTS] != null) {
			ObscuredPrefs.SetString(localSaveId + SaveManager.KEY_SHOWN_CALBEVIA_ACHIEVEMENTS, data[KEY_SHOWN_CALBEVIA_ACHIEVEMENTS].ToString());
		}

		if (data[KEY_LOCALE] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_LOCALE, data[KEY_LOCALE].AsInt);
		}

		if (data[KEY_ENABLE_NOTIFICATIONS] != null) {
			ObscuredPrefs.SetBool(localSaveId + SaveManager.KEY_ENABLE_NOTIFICATIONS, data[KEY_ENABLE_NOTIFICATIONS].AsBool);
		}

		if (data[KEY_BGM_VOLUME] != null) {
			ObscuredPrefs.SetFloat(localSaveId + SaveManager.KEY_BGM_VOLUME, data[KEY_BGM_VOLUME].AsFloat);
		}

		if (data[KEY_EFFECTS_VOLUME] != null) {
			ObscuredPrefs.SetFloat(localSaveId + SaveManager.KEY_EFFECTS_VOLUME, data[KEY_EFFECTS_VOLUME].AsFloat);
		}

		if (data[KEY_TUTORIAL] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_TUTORIAL, data[KEY_TUTORIAL].AsInt);
		}

		if (data[KEY_ASK_RATING] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_ASK_RATING, data[KEY_ASK_RATING].AsInt);
		}

		if (data[KEY_SHOW_REWARD_MSG_FOR_RATING] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_SHOW_REWARD_MSG_FOR_RATING, data[KEY_SHOW_REWARD_MSG_FOR_RATING].AsInt);
		}

		if (data[KEY_VIDEO_FOR_ENERGY_TIMESTAMP] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_VIDEO_FOR_ENERGY_TIMESTAMP, data[KEY_VIDEO_FOR_ENERGY_TIMESTAMP].AsInt);
		}

		if (data[KEY_VIDEO_FOR_ENERGY_COUNT] != null) {
			ObscuredPrefs.SetInt(localSaveId + SaveManager.KEY_VIDEO_FOR_ENERGY_COUNT, data[KEY_VIDEO_FOR_ENERGY_COUNT].AsInt);
		}
		
		// Flushes all the writes above in one step. The individual setters in this class do not
		// call Save themselves.
		ObscuredPrefs.Save();
	}


	/// <summary>
	/// Returns GameState.TEMP_RANKING_PORTAL_ID when no id is stored. That fallback is not saved,
	/// so the key stays absent until setRankingPortalId runs.
	/// </summary>
	public string getRankingPortalId(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_RANKING_PORTAL_ID)) {
			return GameState.TEMP_RANKING_PORTAL_ID; 
		}
		return ObscuredPrefs.GetString(localSaveId + KEY_RANKING_PORTAL_ID);
	}


	public void setRankingPortalId(string localSaveId, string rankingPortalId) {
		ObscuredPrefs.SetString(localSaveId + KEY_RANKING_PORTAL_ID, rankingPortalId);
	}


	/// <summary>
	/// An absent key reads as false, the same as an explicitly stored false.
	/// </summary>
	public bool getHasUnsavedRankingScore(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_HAS_UNSAVED_RANKING_SCORE)) {
			return false; 
		}
		return ObscuredPrefs.GetBool(localSaveId + KEY_HAS_UNSAVED_RANKING_SCORE);
	}


	public void setHasUnsavedRankingScore(string localSaveId, bool hasUnsavedRankingScore) {
		ObscuredPrefs.SetBool(localSaveId + KEY_HAS_UNSAVED_RANKING_SCORE, hasUnsavedRankingScore);
	}


	/// <summary>
	/// Returns null when the key was never written, but an empty dictionary when an empty array was
	/// stored, so callers can tell the two cases apart. Each stored object becomes one RankingData.
	/// </summary>
	public Dictionary<string, RankingData> getRankingDatas(string localSaveId) {
		Dictionary<string, RankingData> rankingDatas = null;
		if (ObscuredPrefs.HasKey(localSaveId + KEY_RANKING_DATAS)) {
			rankingDatas = new Dictionary<string, RankingData>();

			SimpleJSON.JSONArray rankingDatasJson = JSON.Parse(ObscuredPrefs.GetString(localSaveId + KEY_RANKING_DATAS)).AsArray;
			int length = rankingDatasJson.Count;
			for (int i = 0; i < length; i++) {
				JSONNode rankingData = rankingDatasJson[i];
				// fbid and score go to the constructor, and the entry is then keyed by the
				// object's id property. Dictionary.Add throws ArgumentException if two stored
				// entries give the same id, which aborts the whole read.
				RankingData rankingDataObject = new RankingData((string)rankingData["fbid"], rankingData["score"].AsInt);

				// setRankingDatas writes name and url only when they are non-null. An entry saved
				// with a null name therefore comes back with name left at whatever the constructor
				// gives it.
				if (rankingData["name"] != null) {
					rankingDataObject.name = (string)rankingData["name"];
				}
				if (rankingData["url"] != null) {
					rankingDataObject.pictureURL = (string)rankingData["url"];
				}

				rankingDatas.Add(rankingDataObject.id, rankingDataObject);
			}
		}
		return rankingDatas;
	}


	/// <summary>
	/// Writes each entry as an object with fbid and score, plus name and url only when set. The
	/// dictionary's own keys are not written, because getRankingDatas keys entries by the id stored
	/// as fbid. Array order follows the dictionary's enumeration order.
	/// </summary>
	public void setRankingDatas(string localSaveId, Dictionary<string, RankingData> rankingDatas) {
		SimpleJSON.JSONArray rankingDatasJson = new SimpleJSON.JSONArray();

		foreach (KeyValuePair<string, RankingData> entry in rankingDatas) {
			SimpleJSON.JSONClass rankingDataJson = new SimpleJSON.JSONClass();
			rankingDataJson["fbid"] = entry.Value.id;
			rankingDataJson["score"].AsInt = entry.Value.score;
			if (entry.Value.name != null) {
				rankingDataJson["name"] = entry.Value.name;
			}
			if (entry.Value.pictureURL != null) {
				rankingDataJson["url"] = entry.Value.pictureURL;
			}

			rankingDatasJson.Add(rankingDataJson);
		}


		ObscuredPrefs.SetString(localSaveId + KEY_RANKING_DATAS, rankingDatasJson.ToString());
	}

	/// <summary>
	/// Always returns a dictionary, empty when nothing is stored. Each stored object maps its
	/// ability_id, cast from int to AbilityConfigId whether or not that int is a defined member, to
	/// its count. A repeated ability_id makes Add throw.
	/// </summary>
	public Dictionary<AbilityConfigId, int> getPlayerAbilities(string localSaveId) {
		Dictionary<AbilityConfigId, int> playerAbilities = new Dictionary<AbilityConfigId, int>();

		if (ObscuredPrefs.HasKey(localSaveId + KEY_ABILITIES)) {
			string playerAbilityDataStr = ObscuredPrefs.GetString(localSaveId + KEY_ABILITIES);
			
			SimpleJSON.JSONArray playerAbilityDatasJson = JSON.Parse(playerAbilityDataStr).AsArray;

			int length = playerAbilityDatasJson.Count;
			for (int i = 0; i < length; i++) {
				JSONNode playerAbilityData = playerAbilityDatasJson[i];
				playerAbilities.Add((AbilityConfigId)playerAbilityData["ability_id"].AsInt, playerAbilityData["count"].AsInt);
			}
		}
		return playerAbilities;
	}

	/// <summary>
	/// Stores the enum's underlying int, so stored data stays valid if members are renamed but not
	/// if they are renumbered. This is the same text convertDataToJson exports under KEY_ABILITIES.
	/// </summary>
	public void setPlayerAbilities(string localSaveId, Dictionary<AbilityConfigId, int> playerAbilities) {
		SimpleJSON.JSONArray playerAbilityDatasJson = new SimpleJSON.JSONArray();
		foreach (KeyValuePair<AbilityConfigId, int> entry in playerAbilities) {
			SimpleJSON.JSONClass playerAbilityDataJson = new SimpleJSON.JSONClass();

			playerAbilityDataJson["ability_id"].AsInt = (int) entry.Key;
			playerAbilityDataJson["count"].AsInt = entry.Value;

			playerAbilityDatasJson.Add(playerAbilityDataJson);
		}

		string jsonData = playerAbilityDatasJson.ToString();

		ObscuredPrefs.SetString(localSaveId + KEY_ABILITIES, jsonData);
	}


	/// <summary>
	/// Like getRankingDatas, returns null when nothing is stored and a list, possibly empty,
	/// otherwise. Order is preserved: element i of the stored array becomes element i of the list,
	/// with type and amt passed to the constructor.
	/// </summary>
	public List<RankingRewardData> getRankingRewardDatas(string localSaveId) {
		List<RankingRewardData> rankingRewardDatas = null;
		if (ObscuredPrefs.HasKey(localSaveId + KEY_RANKING_REWARD_DATA)) {
			rankingRewardDatas = new List<RankingRewardData>();

			SimpleJSON.JSONArray rankingRewardDatasJson = JSON.Parse(ObscuredPrefs.GetString(localSaveId + KEY_RANKING_REWARD_DATA)).AsArray;
			int length = rankingRewardDatasJson.Count;
			for (int i = 0; i < length; i++) {
				JSONNode rankingRewardData = rankingRewardDatasJson[i];
				RankingRewardData rankingRewardDataObject = new RankingRewardData(
					(string)rankingRewardData["type"],
					rankingRewardData["amt"].AsInt
				);
				rankingRewardDatas.Add(rankingRewardDataObject);
			}
		}
		return rankingRewardDatas;
	}


	/// <summary>
	/// rankingRewardDatas must not be null, because Count is read directly. Each entry's amount is
	/// written under the short field name amt, which getRankingRewardDatas reads back.
	/// </summary>
	public void setRankingRewardDatas(string localSaveId, List<RankingRewardData> rankingRewardDatas) {
		SimpleJSON.JSONArray rankingRewardDatasJson = new SimpleJSON.JSONArray();
		for (int i = 0; i < rankingRewardDatas.Count; i++) {
			SimpleJSON.JSONClass rankingRewardDataJson = new SimpleJSON.JSONClass();
			rankingRewardDataJson["type"] = rankingRewardDatas[i].type;
			rankingRewardDataJson["amt"].AsInt = rankingRewardDatas[i].amount;
			
			rankingRewardDatasJson.Add(rankingRewardDataJson);
		}
		ObscuredPrefs.SetString(localSaveId + KEY_RANKING_REWARD_DATA, rankingRewardDatasJson.ToString());
	}


	/// <summary>
	/// Returns -1 when no value is stored. A stored -1 is indistinguishable from an absent value.
	/// </summary>
	public int getRankingTimeLeft(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_RANKING_TIME_LEFT)) {
			return -1; 
		}
		return ObscuredPrefs.GetInt(localSaveId + KEY_RANKING_TIME_LEFT);
	}


	public void setRankingTimeLeft(string localSaveId, int rankingTimeLeft) {
		ObscuredPrefs.SetInt(localSaveId + KEY_RANKING_TIME_LEFT, rankingTimeLeft);
	}

	/// <summary>
	/// Uses the same -1 convention as getRankingTimeLeft when no value is stored.
	/// </summary>
	public int getRankingReceivedTime(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_RANKING_RECEIVED_TIME)) {
			return -1; 
		}
		return ObscuredPrefs.GetInt(localSaveId + KEY_RANKING_RECEIVED_TIME);
	}


	public void setRankingReceivedTime(string localSaveId, int rankingReceivedTime) {
		ObscuredPrefs.SetInt(localSaveId + KEY_RANKING_RECEIVED_TIME, rankingReceivedTime);
	}


	public void setRankingScore(string localSaveId, int rankingScore) {
		ObscuredPrefs.SetInt(localSaveId + KEY_RANKING_SCORE, rankingScore);
	}


	/// <summary>
	/// Both the current ranking score and the high score below default to 0 when absent.
	/// </summary>
	public int getRankingScore(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_RANKING_SCORE)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_RANKING_SCORE);
		}
		return 0;
	}

	/// <summary>
	/// Does not compare against the stored value. Any call replaces the stored high score, even
	/// with a lower number.
	/// </summary>
	public void setRankingHighScore(string localSaveId, int rankingHighScore) {
		ObscuredPrefs.SetInt(localSaveId + KEY_RANKING_HIGH_SCORE, rankingHighScore);
	}


	public int getRankingHighScore(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_RANKING_HIGH_SCORE)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_RANKING_HIGH_SCORE);
		}
		return 0;
	}


	/// <summary>
	/// Writes each gacha as an object with id and level. getGachas rebuilds the same map from it,
	/// and convertDataToJson embeds this text as the gachas array.
	/// </summary>
	public void setGachas(string localSaveId, Dictionary<string, int> gachas) {
		SimpleJSON.JSONArray gachasJson = new SimpleJSON.JSONArray();
		foreach (KeyValuePair<string, int> entry in gachas) {
			SimpleJSON.JSONClass gachaDataJson = new SimpleJSON.JSONClass();
			gachaDataJson["id"] = entry.Key;
			gachaDataJson["level"].AsInt = entry.Value;
			gachasJson.Add(gachaDataJson);
		}
		string jsonData = gachasJson.ToString();

		ObscuredPrefs.SetString(localSaveId + KEY_GACHAS, jsonData);
	}

	/// <summary>
	/// Returns the stored id-to-level map. When nothing is stored, it returns a starter map of ten
	/// ids, C_1 to C_10, each at level 1. The starter map is built fresh on every call and not
	/// written back, so it persists only once setGachas stores it.
	/// </summary>
	public Dictionary<string, int> getGachas(string localSaveId) {
		Dictionary<string, int> gachas = new Dictionary<string, int>();

		if (ObscuredPrefs.HasKey(localSaveId + KEY_GACHAS)) {
			string gachaDataStr = ObscuredPrefs.GetString(localSaveId + KEY_GACHAS);
			SimpleJSON.JSONArray gachaDatasJson = JSON.Parse(gachaDataStr).AsArray;

			int length = gachaDatasJson.Count;
			for (int i = 0; i < length; i++) {
				JSONNode gachaData = gachaDatasJson[i];
				// A duplicate id in the stored array makes Add throw ArgumentException, aborting
				// the whole read.
				gachas.Add((string)gachaData["id"], gachaData["level"].AsInt);
			}
		} else {
			gachas.Add("C_1", 1);
			gachas.Add("C_2", 1);
			gachas.Add("C_3", 1);
			gachas.Add("C_4", 1);
			gachas.Add("C_5", 1);
			gachas.Add("C_6", 1);
			gachas.Add("C_7", 1);
			gachas.Add("C_8", 1);
			gachas.Add("C_9", 1);
			gachas.Add("C_10", 1);
		}
		return gachas;
	}

	/// <summary>
	/// Reports the stored value, and 0 when nothing is stored.
	/// </summary>
	public int getTutorialVal(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_TUTORIAL)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_TUTORIAL);
		}
		return 0;
	}

	public void setTutorialVal(string localSaveId, int tutorialVal) {
		ObscuredPrefs.SetInt(localSaveId + KEY_TUTORIAL, tutorialVal);
	}

	/// <summary>
	/// Music volume defaults to 0.6 and effects volume below defaults to 1. Neither getter nor
	/// setter clamps the value, so whatever float was stored comes back unchanged.
	/// </summary>
	public float getBgmVolume(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_BGM_VOLUME)) {
			return ObscuredPrefs.GetFloat(localSaveId + KEY_BGM_VOLUME);
		}
		return 0.6f;
	}

	public void setBgmVolume(string localSaveId, float volume) {
		ObscuredPrefs.SetFloat(localSaveId + KEY_BGM_VOLUME, volume);
	}

	public float getEffectsVolume(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_EFFECTS_VOLUME)) {
			return ObscuredPrefs.GetFloat(localSaveId + KEY_EFFECTS_VOLUME);
		}
		return 1;
	}

	public void setEffectsVolume(string localSaveId, float volume) {
		ObscuredPrefs.SetFloat(localSaveId + KEY_EFFECTS_VOLUME, volume);
	}

	/// <summary>
	/// Coins, diamonds and energy capacity fall back to constants on GameState. Energy below falls
	/// back to a literal 5 that does not depend on GameState.DEFAULT_ENERGY_CAPACITY.
	/// </summary>
	public int getCoin(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_COINS)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_COINS);
		}
		return GameState.DEFAULT_COINS;
	}

	public void setCoin(string localSaveId, int totalCoins) {
		ObscuredPrefs.SetInt(localSaveId + KEY_COINS, totalCoins);
	}

	public int getDiamond(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_DIAMOND)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_DIAMOND);
		}
		return GameState.DEFAULT_DIAMONDS;
	}

	public void setDiamond(string localSaveId, int diamond) {
		ObscuredPrefs.SetInt(localSaveId + KEY_DIAMOND, diamond);
	}

	public int getEnergy(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_ENERGY)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_ENERGY);
		}
		return 5;
	}

	public void setEnergy(string localSaveId, int energy) {
		ObscuredPrefs.SetInt(localSaveId + KEY_ENERGY, energy);
	}

	/// <summary>
	/// Returns -1 when absent, which separates a save that never recorded a play count from one
	/// that recorded 0.
	/// </summary>
	public int getPlayCount(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_PLAY_COUNT)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_PLAY_COUNT);
		}
		return -1;
	}

	public void setPlayCount(string localSaveId, int playCount) {
		ObscuredPrefs.SetInt(localSaveId + KEY_PLAY_COUNT, playCount);
	}

	public int getEnergyCapacity(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_ENERGY_CAPACITY)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_ENERGY_CAPACITY);
		}
		return GameState.DEFAULT_ENERGY_CAPACITY;
	}

	public void setEnergyCapacity(string localSaveId, int energyCapacity) {
		ObscuredPrefs.SetInt(localSaveId + KEY_ENERGY_CAPACITY, energyCapacity);
	}

	/// <summary>
	/// Maps each request id to its avail_time int and returns an empty dictionary when absent. A
	/// duplicate id in storage makes Add throw.
	/// </summary>
	public Dictionary<string, int> getEnergyRequests(string localSaveId) {
		Dictionary<string, int> energyRequests = new Dictionary<string, int>();

		if (ObscuredPrefs.HasKey(localSaveId + KEY_ENERGY_REQUESTS)) {
			string energyRequestDataStr = ObscuredPrefs.GetString(localSaveId + KEY_ENERGY_REQUESTS);

			SimpleJSON.JSONArray energyRequestDatasJson = JSON.Parse(energyRequestDataStr).AsArray;

			int length = energyRequestDatasJson.Count;
			for (int i = 0; i < length; i++) {
				JSONNode energyRequestData = energyRequestDatasJson[i];
				energyRequests.Add((string)energyRequestData["id"], energyRequestData["avail_time"].AsInt);
			}
		}
		return energyRequests;
	}

	/// <summary>
	/// Writes id and avail_time objects in the shape getEnergyRequests reads and convertDataToJson
	/// embeds.
	/// </summary>
	public void setEnergyRequests(string localSaveId, Dictionary<string, int> energyRequests) {
		SimpleJSON.JSONArray energyRequestDatasJson = new SimpleJSON.JSONArray();
		foreach (KeyValuePair<string, int> entry in energyRequests) {

			SimpleJSON.JSONClass energyRequestDataJson = new SimpleJSON.JSONClass();
			energyRequestDataJson["id"] = entry.Key;
			energyRequestDataJson["avail_time"].AsInt = entry.Value;

			energyRequestDatasJson.Add(energyRequestDataJson);
		}

		string jsonData = energyRequestDatasJson.ToString();

		ObscuredPrefs.SetString(localSaveId + KEY_ENERGY_REQUESTS, jsonData);
	}


	/// <summary>
	/// The -1 fallback matches the no-timer value noted on the key, so an absent key and a stored
	/// -1 both mean no regen timer is running.
	/// </summary>
	public int getRegenStartedTimestamp(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_REGEN_STARTED_TIMESTAMP)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_REGEN_STARTED_TIMESTAMP);
		}
		return -1;
	}

	public void setRegenStartedTimestamp(string localSaveId, int playerRegenStartedTimestamp) {
		ObscuredPrefs.SetInt(localSaveId + KEY_REGEN_STARTED_TIMESTAMP, playerRegenStartedTimestamp);
	}

	/// <summary>
	/// Returns -1 when absent. Because the value goes through SetInt, a timestamp must fit in a
	/// 32-bit int.
	/// </summary>
	public int getLastSaveTimestamp(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_LAST_SAVE_TIMESTAMP)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_LAST_SAVE_TIMESTAMP);
		}
		return -1;
	}

	public void setLastSaveTimestamp(string localSaveId, int lastSaveTimestamp) {
		ObscuredPrefs.SetInt(localSaveId + KEY_LAST_SAVE_TIMESTAMP, lastSaveTimestamp);
	}

	/// <summary>
	/// The stored form is a plain JSON array of strings. Each element is converted to a string and
	/// becomes a key mapped to true. setInvitedFriends writes only keys, so a false value comes
	/// back as true after a round trip, and a repeated string makes Add throw.
	/// </summary>
	public Dictionary<string, bool> getInvitedFriends(string localSaveId) {
		Dictionary<string, bool> invitedFriends = new Dictionary<string, bool>();

		if (ObscuredPrefs.HasKey(localSaveId + KEY_INVITED_FRIENDS)) {
			string invitedFriendsStr = ObscuredPrefs.GetString(localSaveId + KEY_INVITED_FRIENDS);
			SimpleJSON.JSONArray invitedFriendsJson = JSON.Parse(invitedFriendsStr).AsArray;
			foreach (JSONNode invitedFb in invitedFriendsJson) {
				invitedFriends.Add(invitedFb, true);
			}
		}
		return invitedFriends;
	}

	/// <summary>
	/// Only the keys are written; the bool values are not stored.
	/// </summary>
	public void setInvitedFriends(string localSaveId, Dictionary<string, bool> invitedFriends) {
		SimpleJSON.JSONArray invitedFriendsJson = new SimpleJSON.JSONArray();
		foreach (KeyValuePair<string, bool> entry in invitedFriends) {
			invitedFriendsJson.Add(entry.Key);
		}

		string jsonData = invitedFriendsJson.ToString();

		ObscuredPrefs.SetString(localSaveId + KEY_INVITED_FRIENDS, jsonData);
	}

	/// <summary>
	/// This getter, and the remove-ads, login and data-to-save flag getters below, all return false
	/// when the key is absent.
	/// </summary>
	public bool getHasMadePurchase(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_HAS_MADE_PURCHASE)) {
			return false;
		}
		return ObscuredPrefs.GetBool(localSaveId + KEY_HAS_MADE_PURCHASE);
	}

	public void setHasMadePurchase(string localSaveId, bool hasMadePurchase) {
		ObscuredPrefs.SetBool(localSaveId + KEY_HAS_MADE_PURCHASE, hasMadePurchase);
	}

	public bool getHasShownRemoveAdsMenu(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_HAS_SHOWN_REMOVE_ADS_MENU)) {
			return false;
		}
		return ObscuredPrefs.GetBool(localSaveId + KEY_HAS_SHOWN_REMOVE_ADS_MENU);
	}

	public void setHasShownRemoveAdsMenu(string localSaveId, bool hasShownRemoveAdsMenu) {
		ObscuredPrefs.SetBool(localSaveId + KEY_HAS_SHOWN_REMOVE_ADS_MENU, hasShownRemoveAdsMenu);
	}


	public bool getHasRemovedAds(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_HAS_REMOVED_ADS)) {
			return false;
		}
		return ObscuredPrefs.GetBool(localSaveId + KEY_HAS_REMOVED_ADS);
	}

	public void setHasRemovedAds(string localSaveId, bool hasRemovedAds) {
		ObscuredPrefs.SetBool(localSaveId + KEY_HAS_REMOVED_ADS, hasRemovedAds);
	}




	public bool getHasLoginToGoogle(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_HAS_LOGIN_TO_GOOGLE)) {
			return false;
		}
		return ObscuredPrefs.GetBool(localSaveId + KEY_HAS_LOGIN_TO_GOOGLE);
	}

	public void setHasLoginToGoogle(string localSaveId, bool hasLoginToGoogle) {
		ObscuredPrefs.SetBool(localSaveId + KEY_HAS_LOGIN_TO_GOOGLE, hasLoginToGoogle);
	}



	/// <summary>
	/// Each id is checked with Enum.IsDefined before it is added. If a stored achievement_id such
	/// as 999 is not a member of AchievementConfigId, that entry is skipped, and the next
	/// setAchievements call will not write it back.
	/// </summary>
	public Dictionary<AchievementConfigId, bool> getAchievements(string localSaveId) {
		Dictionary<AchievementConfigId, bool> achievements = new Dictionary<AchievementConfigId, bool>();

		if (ObscuredPrefs.HasKey(localSaveId + KEY_ACHIEVEMENTS)) {
			string achievementDataStr = ObscuredPrefs.GetString(localSaveId + KEY_ACHIEVEMENTS);
			SimpleJSON.JSONArray achievementDatasJson = JSON.Parse(achievementDataStr).AsArray;

			int length = achievementDatasJson.Count;
			for (int i = 0; i < length; i++) {
				JSONNode achievementData = achievementDatasJson[i];
				AchievementConfigId achievementId = (AchievementConfigId) achievementData["achievement_id"].AsInt;
				if (Enum.IsDefined(typeof(AchievementConfigId), achievementId)) {
					// Duplicate defined ids make Add throw ArgumentException.
					achievements.Add((AchievementConfigId) achievementData["achievement_id"].AsInt, achievementData["collected"].AsBool);
				}
			}
		}
		return achievements;
	}

	/// <summary>
	/// Stores each entry as achievement_id, the enum's int, and collected. This is the text
	/// convertDataToJson exports under KEY_ACHIEVEMENTS.
	/// </summary>
	public void setAchievements(string localSaveId, Dictionary<AchievementConfigId, bool> achievements) {
		SimpleJSON.JSONArray achievementDatasJson = new SimpleJSON.JSONArray();
		foreach (KeyValuePair<AchievementConfigId, bool> entry in achievements) {
			SimpleJSON.JSONClass achievementDataJson = new SimpleJSON.JSONClass();

			achievementDataJson["achievement_id"].AsInt = (int)entry.Key;
			achievementDataJson["collected"].AsBool = entry.Value;

			achievementDatasJson.Add(achievementDataJson);
		}

		string jsonData = achievementDatasJson.ToString();

		ObscuredPrefs.SetString(localSaveId + KEY_ACHIEVEMENTS, jsonData);
	}

	/// <summary>
	/// Uses the same array shape as the achievements list but with a shown flag instead of
	/// collected. Every entry is added under its cast id, with no Enum.IsDefined step, and a
	/// repeated id makes Add throw.
	/// </summary>
	public Dictionary<AchievementConfigId, bool> getShownCalbeviaAchievements(string localSaveId) {
		Dictionary<AchievementConfigId, bool> achievements = new Dictionary<AchievementConfigId, bool>();

		if (ObscuredPrefs.HasKey(localSaveId + KEY_SHOWN_CALBEVIA_ACHIEVEMENTS)) {
			string achievementDataStr = ObscuredPrefs.GetString(localSaveId + KEY_SHOWN_CALBEVIA_ACHIEVEMENTS);
			SimpleJSON.JSONArray achievementDatasJson = JSON.Parse(achievementDataStr).AsArray;

			int length = achievementDatasJson.Count;
			for (int i = 0; i < length; i++) {
				JSONNode achievementData = achievementDatasJson[i];

				achievements.Add((AchievementConfigId) achievementData["achievement_id"].AsInt, achievementData["shown"].AsBool);
			}
		}
		return achievements;
	}

	public void setShownCalbeviaAchievements(string localSaveId, Dictionary<AchievementConfigId, bool> achievements) {
		SimpleJSON.JSONArray achievementDatasJson = new SimpleJSON.JSONArray();
		foreach (KeyValuePair<AchievementConfigId, bool> entry in achievements) {
			SimpleJSON.JSONClass achievementDataJson = new SimpleJSON.JSONClass();

			achievementDataJson["achievement_id"].AsInt = (int) entry.Key;
			achievementDataJson["shown"].AsBool = entry.Value;

			achievementDatasJson.Add(achievementDataJson);
		}

		string jsonData = achievementDatasJson.ToString();

		ObscuredPrefs.SetString(localSaveId + KEY_SHOWN_CALBEVIA_ACHIEVEMENTS, jsonData);
	}

	/// <summary>
	/// A stored locale wins. Otherwise the device's system language picks the locale: generic
	/// Chinese maps to traditional Chinese, the listed languages map to their own locale, and any
	/// other language falls back to English. The chosen value is not stored, so until
	/// setPlayerLocale runs, every call repeats this detection.
	/// </summary>
	public LocaleConfigId getPlayerLocale(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_LOCALE)) {
			return (LocaleConfigId) ObscuredPrefs.GetInt(localSaveId + KEY_LOCALE);
		} else {
			LocaleConfigId localeId = LocaleConfigId.English;
			switch(Application.systemLanguage) {
			case SystemLanguage.Chinese:
				localeId = LocaleConfigId.ChineseTraditional;
				break;
			case SystemLanguage.ChineseSimplified:
				localeId = LocaleConfigId.ChineseSimplified;
				break;
			case SystemLanguage.ChineseTraditional:
				localeId = LocaleConfigId.ChineseTraditional;
				break;
			case SystemLanguage.Japanese:
				localeId = LocaleConfigId.Japanese;
				break;
			case SystemLanguage.English:
				localeId = LocaleConfigId.English;
				break;
			case SystemLanguage.Korean:
				localeId = LocaleConfigId.Korean;
				break;
			case SystemLanguage.Thai:
				localeId = LocaleConfigId.Thai;
				break;
			default:
				// This branch sets a flag on shared GameState. Nothing in this class clears it,
				// and it is set again on every call made while no locale is stored.
				GameState.instance.askForLanguage = true;
				localeId = LocaleConfigId.English;
				break;
			}
			return localeId;
		}
	}

	public void setPlayerLocale(string localSaveId, LocaleConfigId localeConfigId) {
		ObscuredPrefs.SetInt(localSaveId + KEY_LOCALE, (int) localeConfigId);
	}

	/// <summary>
	/// Notifications default to enabled when nothing is stored. The stored bool is read twice, once
	/// to write it to the Unity console and once to return it, and the setter logs its argument the
	/// same way.
	/// </summary>
	public bool getEnableNotifications(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_ENABLE_NOTIFICATIONS)) {
			Debug.Log(ObscuredPrefs.GetBool(localSaveId + KEY_ENABLE_NOTIFICATIONS));
			return ObscuredPrefs.GetBool(localSaveId + KEY_ENABLE_NOTIFICATIONS);
		}
		return true;
	}

	public void setEnableNotifications(string localSaveId, bool enableNotifications) {
		Debug.Log(enableNotifications);
		ObscuredPrefs.SetBool(localSaveId + KEY_ENABLE_NOTIFICATIONS, enableNotifications);
	}

	/// <summary>
	/// Returns null when absent, so a missing token can be detected with a null check.
	/// </summary>
	public string getCalbeviaAccessToken(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_CALBEVIA_ACCESS_TOKEN)) {
			return null;
		}
		return ObscuredPrefs.GetString(localSaveId + KEY_CALBEVIA_ACCESS_TOKEN);
	}

	public void setCalbeviaAccessToken(string localSaveId, string syderexAccessToken) {
		ObscuredPrefs.SetString(localSaveId + KEY_CALBEVIA_ACCESS_TOKEN, syderexAccessToken);
	}

	/// <summary>
	/// This getter creates and stores its value on first use. When the key is absent, a string from
	/// GameUtil.generateRandomString(40) is written under it, so later calls for the same
	/// localSaveId return that same id. The write is not followed by a Save call here.
	/// </summary>
	public string getServerSaveId(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_SERVER_SAVE_ID)) {
			string randomStr = GameUtil.generateRandomString(40);
			ObscuredPrefs.SetString(localSaveId + KEY_SERVER_SAVE_ID, randomStr);
			return randomStr;
		}
		return ObscuredPrefs.GetString(localSaveId + KEY_SERVER_SAVE_ID);
	}


	public bool getHasDataToSave(string localSaveId) {
		if (!ObscuredPrefs.HasKey(localSaveId + KEY_HAS_DATA_TO_SAVE)) {
			return false;
		}
		return ObscuredPrefs.GetBool(localSaveId + KEY_HAS_DATA_TO_SAVE);
	}

	public void setHasDataToSave(string localSaveId, bool hasDataToSave) {
		ObscuredPrefs.SetBool(localSaveId + KEY_HAS_DATA_TO_SAVE, hasDataToSave);
	}


	/// <summary>
	/// Returns the stored date when the key exists and its text parses. Otherwise, including when
	/// the text is unparsable, it returns midnight on 1 January of year 1 with UTC kind, which is
	/// earlier than any real date. The date is written with DateTime.ToString and read with
	/// DateTime.TryParse, both using the current culture's format.
	/// </summary>
	public DateTime getFirstLoginVideoGachaDate(string localSaveId) {
		DateTime firstDateTime;
		// The if branch is empty because TryParse has already filled firstDateTime through its out
		// parameter, so only the failure path needs to assign a value.
		if (ObscuredPrefs.HasKey(localSaveId + KEY_FIRST_LOGIN_VIDEO_GACHA_DATE) && 
			DateTime.TryParse(ObscuredPrefs.GetString(localSaveId + KEY_FIRST_LOGIN_VIDEO_GACHA_DATE), out firstDateTime)) {
			
		} else {
			firstDateTime = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		}
		return firstDateTime;
	}

	public void setFirstLoginVideoGachaDate(string localSaveId, DateTime dateTime) {
		ObscuredPrefs.SetString(localSaveId + KEY_FIRST_LOGIN_VIDEO_GACHA_DATE, dateTime.ToString());
	}

	/// <summary>
	/// Returns -1 when absent, which keeps "never set" apart from any stored 0 or 1.
	/// </summary>
	public int getIsAskRating(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_ASK_RATING)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_ASK_RATING);
		}
		return -1;
	}

	public void setIsAskRating(string localSaveId, int isAskRating) {
		ObscuredPrefs.SetInt(localSaveId + KEY_ASK_RATING, isAskRating);
	}

	/// <summary>
	/// Returns 0 when absent.
	/// </summary>
	public int getShowRewardMsgForRating(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_SHOW_REWARD_MSG_FOR_RATING)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_SHOW_REWARD_MSG_FOR_RATING);
		}
		return 0;
	}

	public void setShowRewardMsgForRating(string localSaveId, int showRewardMsgForRating) {
		ObscuredPrefs.SetInt(localSaveId + KEY_SHOW_REWARD_MSG_FOR_RATING, showRewardMsgForRating);
	}

	/// <summary>
	/// The video-for-energy timestamp and count both default to 0 when absent, and
	/// convertDataToJson exports both of them.
	/// </summary>
	public int getVideoForEnergyTimestamp(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_VIDEO_FOR_ENERGY_TIMESTAMP)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_VIDEO_FOR_ENERGY_TIMESTAMP);
		}
		return 0;
	}

	public void setVideoForEnergyTimestamp(string localSaveId, int videoForEnergyTimestamp) {
		ObscuredPrefs.SetInt(localSaveId + KEY_VIDEO_FOR_ENERGY_TIMESTAMP, videoForEnergyTimestamp);
	}

	public int getVideoForEnergyCount(string localSaveId) {
		if (ObscuredPrefs.HasKey(localSaveId + KEY_VIDEO_FOR_ENERGY_COUNT)) {
			return ObscuredPrefs.GetInt(localSaveId + KEY_VIDEO_FOR_ENERGY_COUNT);
		}
		return 0;
	}

	public void setVideoForEnergyCount(string localSaveId, int videoForEnergyCount) {
		ObscuredPrefs.SetInt(localSaveId + KEY_VIDEO_FOR_ENERGY_COUNT, videoForEnergyCount);
	}

}
