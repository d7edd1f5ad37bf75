/*
 * Fills a static dictionary of achievement configs in Awake and two ordered id lists over it: the
 * first nine entries pay coin rewards, and the last nine are GoogleReward entries with zero
 * amounts. canClaimOnThisPlatform looks up an entry and checks its platform string. All of these
 * statics are null until this Awake has run, so any reader must run after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementCollection : MonoBehaviour {
	/// <summary>
	/// Dictionary.Add throws on a repeated key, so each id can appear only once.
	/// </summary>
	public static Dictionary<AchievementConfigId, AchievementConfig> achievementConfigs;
	/// <summary>
	/// Holds the nine in-game reward ids in the same order they were added to the dictionary.
	/// </summary>
	public static List<AchievementConfigId> calbeviaAchievements;
	/// <summary>
	/// Position i here has the same requirement key and value as position i in
	/// calbeviaAchievements, e.g. both index 1 entries are RANKING 10, so the two lists step
	/// through the same milestones.
	/// </summary>
	public static List<AchievementConfigId> googleAchievements;
	
	void Awake() {
		achievementConfigs = new Dictionary<AchievementConfigId, AchievementConfig>();
		// Entries are Syderex rewards with a numeric id and a coin reward; the requirement value
		// -1 means sign-up needs no count.
		achievementConfigs.Add(AchievementConfigId.OpenForBusiness, new AchievementConfig(AchievementRewardType.SyderexReward, 31, "ACHIEVEMENT_KEY_OPEN_FOR_BUSINESS", 25000, 0, 0, AchievementRequireKey.SIGNUP, -1, "all"));
		// RANKING entries use the values 10, 5 and 1, and the reward grows as the value falls:
		// 1000, 5000, then 25000.
		achievementConfigs.Add(AchievementConfigId.Contender, new AchievementConfig(AchievementRewardType.SyderexReward, 34, "ACHIEVEMENT_KEY_CONTENDER", 1000, 0, 0, AchievementRequireKey.RANKING, 10, "all"));
		achievementConfigs.Add(AchievementConfigId.Recognized, new AchievementConfig(AchievementRewardType.SyderexReward, 35, "ACHIEVEMENT_KEY_RECOGNIZED", 5000, 0, 0, AchievementRequireKey.RANKING, 5, "all"));
		achievementConfigs.Add(AchievementConfigId.Number1, new AchievementConfig(AchievementRewardType.SyderexReward, 36, "ACHIEVEMENT_KEY_NUMBER1", 25000, 0, 0, AchievementRequireKey.RANKING, 1, "all"));
		// GACHA thresholds rise 15, 25, 35, 50 with rewards 5000, 10000, 15000, 25000; rewards do
		// not track the threshold in a fixed ratio.
		achievementConfigs.Add(AchievementConfigId.PeoplePerson, new AchievementConfig(AchievementRewardType.SyderexReward, 28, "ACHIEVEMENT_KEY_PEOPLE_PERSON", 5000, 0, 0, AchievementRequireKey.GACHA, 15, "all"));
		achievementConfigs.Add(AchievementConfigId.PrAssistant, new AchievementConfig(AchievementRewardType.SyderexReward, 33, "ACHIEVEMENT_KEY_PR_ASSISTANT", 10000, 0, 0, AchievementRequireKey.GACHA, 25, "all"));
		achievementConfigs.Add(AchievementConfigId.PrDirector, new AchievementConfig(AchievementRewardType.SyderexReward, 32, "ACHIEVEMENT_KEY_PR_DIRECTOR", 15000, 0, 0, AchievementRequireKey.GACHA, 35, "all"));
		achievementConfigs.Add(AchievementConfigId.CelebrityChef, new AchievementConfig(AchievementRewardType.SyderexReward, 29, "ACHIEVEMENT_KEY_CELEBRITY_CHEF", 25000, 0, 0, AchievementRequireKey.GACHA, 50, "all"));
		// COIN requires 1000000, which still fits in an int.
		achievementConfigs.Add(AchievementConfigId.Millionaire, new AchievementConfig(AchievementRewardType.SyderexReward, 27, "ACHIEVEMENT_KEY_MILLIONAIRE", 10000, 0, 0, AchievementRequireKey.COIN, 1000000, "all"));

		// Google entries carry achievementId -1 and no reward amounts; their key is a
		// GOOGLE_ACHIEVEMENT_ID_ string rather than an ACHIEVEMENT_KEY_ one, and they are marked
		// "android".
		achievementConfigs.Add(AchievementConfigId.GoogleCalbeviaSupporter, new AchievementConfig(AchievementRewardType.GoogleReward, -1, "GOOGLE_ACHIEVEMENT_ID_SUPPORTER", 0, 0, 0, AchievementRequireKey.SIGNUP, -1, "android"));
		achievementConfigs.Add(AchievementConfigId.GoogleContender, new AchievementConfig(AchievementRewardType.GoogleReward, -1, "GOOGLE_ACHIEVEMENT_ID_CONTENDER", 0, 0, 0, AchievementRequireKey.RANKING, 10, "android"));
		achievementConfigs.Add(AchievementConfigId.GoogleRecognized, new AchievementConfig(AchievementRewardType.GoogleReward, -1, "GOOGLE_ACHIEVEMENT_ID_RECOGNIZED", 0, 0, 0, AchievementRequireKey.RANKING, 5, "android"));
		achievementConfigs.Add(AchievementConfigId.GoogleNumber1, new AchievementConfig(AchievementRewardType.GoogleReward, -1, "GOOGLE_ACHIEVEMENT_ID_NUMBER1", 0, 0, 0, AchievementRequireKey.RANKING, 1, "android"));
		achievementConfigs.Add(AchievementConfigId.GooglePeoplePerson, new AchievementConfig(AchievementRewardType.GoogleReward, -1, "GOOGLE_ACHIEVEMENT_ID_PEOPLE_PERSON", 0, 0, 0, AchievementRequireKey.GACHA, 15, "android"));
		achievementConfigs.Add(AchievementConfigId.GooglePrAssistant, new AchievementConfig(AchievementRewardType.GoogleReward, -1, "GOOGLE_ACHIEVEMENT_ID_PR_ASSISTANT", 0, 0, 0, AchievementRequireKey.GACHA, 25, "android"));
		achievementConfigs.Add(AchievementConfigId.GooglePrDirector, new AchievementConfig(AchievementRewardType.GoogleReward, -1, "GOOGLE_ACHIEVEMENT_ID_PR_DIRECTOR", 0, 0, 0, AchievementRequireKey.GACHA, 35, "android"));
		achievementConfigs.Add(AchievementConfigId.GoogleCelebrityChef, new AchievementConfig(AchievementRewardType.GoogleReward, -1, "GOOGLE_ACHIEVEMENT_ID_CELEBRITY_CHEF", 0, 0, 0, AchievementRequireKey.GACHA, 50, "android"));
		achievementConfigs.Add(AchievementConfigId.GoogleMillionaire, new AchievementConfig(AchievementRewardType.GoogleReward, -1, "GOOGLE_ACHIEVEMENT_ID_MILLIONAIRE", 0, 0, 0, AchievementRequireKey.COIN, 1000000, "android"));

		calbeviaAchievements = new List<AchievementConfigId>();
		calbeviaAchievements.Add(AchievementConfigId.OpenForBusiness);
		calbeviaAchievements.Add(AchievementConfigId.Contender);
		calbeviaAchievements.Add(AchievementConfigId.Recognized);
		calbeviaAchievements.Add(AchievementConfigId.Number1);
		calbeviaAchievements.Add(AchievementConfigId.PeoplePerson);
		calbeviaAchievements.Add(AchievementConfigId.PrAssistant);
		calbeviaAchievements.Add(AchievementConfigId.PrDirector);
		calbeviaAchievements.Add(AchievementConfigId.CelebrityChef);
		calbeviaAchievements.Add(AchievementConfigId.Millionaire);

		googleAchievements = new List<AchievementConfigId>();
		googleAchievements.Add(AchievementConfigId.GoogleCalbeviaSupporter);
		googleAchievements.Add(AchievementConfigId.GoogleContender);
		googleAchievements.Add(AchievementConfigId.GoogleRecognized);
		googleAchievements.Add(AchievementConfigId.GoogleNumber1);
		googleAchievements.Add(AchievementConfigId.GooglePeoplePerson);
		googleAchievements.Add(AchievementConfigId.GooglePrAssistant);
		googleAchievements.Add(AchievementConfigId.GooglePrDirector);
		googleAchievements.Add(AchievementConfigId.GoogleCelebrityChef);
		googleAchievements.Add(AchievementConfigId.GoogleMillionaire);
	}

	/// <summary>
	/// Returns true for "android", "mobile" or "all" and false for any other string, including
	/// null; every entry added above uses "all" or "android", so each of them passes. An id missing
	/// from the dictionary throws KeyNotFoundException.
	/// </summary>
	public static bool canClaimOnThisPlatform(AchievementConfigId achievementConfigId) {
		AchievementConfig achievement = achievementConfigs[achievementConfigId];
		string platform = achievement.platform;
		if (platform == "android" || platform == "mobile" || platform == "all") {
			return true;
		}
		return false;
	}
}
