/*
 * Holds the player's saved values in memory. loadLocalData fills the fields from SaveManager under
 * GameState's localSaveId, then sets the game language and the energy timer from them. Most
 * setters change a field and its stored copy together, and the coin, diamond and energy setters
 * then run GameState's display callbacks. The gacha, achievement and invited-friend dictionaries
 * are assigned only in loadLocalData, so it has to run before their methods. sortRanking merges
 * the saved ranking entries with the rival NPCs into one list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's data (GameState.me). Every value is read from and written through SaveManager
/// under GameState.localSaveId; the fields hold the current values.
/// </summary>
public class PlayerData {
	private SaveManager saveManager = new SaveManager();

	public int coins;
	public int diamond;
	public int energy;
	public int energyCapacity;
	public int playCount;
	public int isAskRating;
	public LocaleConfigId localeConfigId;
	public float bgmVolume;
	public float effectsVolume;
	public bool enableNotifications;
	public string calbeviaAccessToken;
	public string serverSaveId;
	public bool hasDataToSave;
	public bool hasMadePurchase;
	public bool hasRemovedAds;
	public bool hasShownRemoveAdsMenu;
	public bool hasLoginToGoogle;
	public int videoForEnergyCount;
	public int videoForEnergyTimestamp;

	public Dictionary<int, MessageData> messageDatas;

	public string portal;
	public string portalId;
	public string portalName;
	public string portalGender;
	public string portalEmail;
	public string portalToken;
	public string portalPictureURL;

	public string rankingPortalId;
	public int rankingScore;
	public bool hasUnsavedRankingScore;
	public Dictionary<string, RankingData> rankingDatas;
	public List<RankingData> sortedRankingDatas;

	private Dictionary<string, int> gachas;
	private Dictionary<AchievementConfigId, bool> achievements;
	private Dictionary<string, bool> invitedFriends;

	/// <summary>
	/// This reads GameState every time it is used, so if GameState.instance.localSaveId changes,
	/// later reads and writes go to that save without building a new PlayerData.
	/// </summary>
	private string localSaveId {
		get {
			return GameState.instance.localSaveId;
		}
	}

	public void debugData() {
		Debug.Log("local save: " + SaveManager.convertDataToJson(localSaveId));
	}

	public void loadLocalData() {
		coins = saveManager.getCoin(localSaveId);
		diamond = saveManager.getDiamond(localSaveId);
		energy = saveManager.getEnergy(localSaveId);
		energyCapacity = saveManager.getEnergyCapacity(localSaveId);
		playCount = saveManager.getPlayCount(localSaveId);
		isAskRating = saveManager.getIsAskRating(localSaveId);
		localeConfigId = saveManager.getPlayerLocale(localSaveId);
		bgmVolume = saveManager.getBgmVolume(localSaveId);
		effectsVolume = saveManager.getEffectsVolume(localSaveId);
		enableNotifications = saveManager.getEnableNotifications(localSaveId);
		calbeviaAccessToken = saveManager.getCalbeviaAccessToken(localSaveId);
		serverSaveId = saveManager.getServerSaveId(localSaveId);
		hasDataToSave = saveManager.getHasDataToSave(localSaveId);
		hasMadePurchase = saveManager.getHasMadePurchase(localSaveId);
		hasRemovedAds = saveManager.getHasRemovedAds(localSaveId);
		hasShownRemoveAdsMenu = saveManager.getHasShownRemoveAdsMenu(localSaveId);
		hasLoginToGoogle = saveManager.getHasLoginToGoogle(localSaveId);
		videoForEnergyCount = saveManager.getVideoForEnergyCount(localSaveId);
		videoForEnergyTimestamp = saveManager.getVideoForEnergyTimestamp(localSaveId);
		gachas = saveManager.getGachas(localSaveId);
		achievements = saveManager.getAchievements(localSaveId);
		invitedFriends = saveManager.getInvitedFriends(localSaveId);

		rankingPortalId = saveManager.getRankingPortalId(localSaveId);
		rankingScore = saveManager.getRankingScore(localSaveId);
		hasUnsavedRankingScore = saveManager.getHasUnsavedRankingScore(localSaveId);
		rankingDatas = saveManager.getRankingDatas(localSaveId);
		// The stored rankings can come back null. An empty dictionary is put in their place so
		// that updateRankingData, deleteRankingData and sortRanking can use it directly.
		if (rankingDatas == null) {
			rankingDatas = new Dictionary<string, RankingData>();
		}

		// This runs after localeConfigId is loaded, so Language.Get answers in the stored locale
		// from here on.
		switchLanguage();

		// The regeneration goes on from the stored start, so the energy missed while away is added
		// by GameState's timer.
		int regenStartedTimestamp = saveManager.getRegenStartedTimestamp(localSaveId);
		// A stored start of 0 or below means no regeneration was running, so any timer that is
		// running now is stopped.
		if (regenStartedTimestamp > 0) {
			GameState.instance.startEnergyRegenTimestamp(regenStartedTimestamp);
		} else {
			GameState.instance.stopEnergyRegenTimestamp();
		}
	}

	public void updateLastSaveTimestamp() {
		saveManager.setLastSaveTimestamp(localSaveId, GameUtil.currentTimestamp());
	}

	public void setCoins(int coins) {
		this.coins = coins;
		saveManager.setCoin(localSaveId, coins);
		// Each display callback is optional. It is skipped while GameState has none set, for
		// example when no screen shows the amount.
		if (GameState.instance.updateCoinTotalAmountFunc != null) {
			GameState.instance.updateCoinTotalAmountFunc();
		}
	}

	public void setDiamond(int diamond) {
		this.diamond = diamond;
		saveManager.setDiamond(localSaveId, diamond);
		if (GameState.instance.updateDiamondAmountDisplayFunc != null) {
			GameState.instance.updateDiamondAmountDisplayFunc();
		}
	}

	/// <summary>
	/// Reaching the capacity stops the regeneration timer.
	/// </summary>
	public void setEnergy(int energy) {
		this.energy = energy;
		saveManager.setEnergy(localSaveId, energy);
		// The energy is not capped, so a gift can raise it above the capacity: with a capacity of
		// 5, energy 4 plus a gift of 3 stores 7 and stops a running timer. A value above 0 means a
		// timer is running. Lowering the energy never starts one here, so callers such as
		// MainScene.onPlayButtonClick start it themselves.
		if (energy >= energyCapacity && GameState.instance.nextEnergyRegenTimestamp > 0) {
			GameState.instance.stopEnergyRegenTimestamp();
		}
		if (GameState.instance.updateEnergyAmountDisplayFunc != null) {
			GameState.instance.updateEnergyAmountDisplayFunc();
		}
	}

	/// <summary>
	/// Only the save is written, with no field. loadLocalData reads this value back to resume the
	/// timer.
	/// </summary>
	public void setRegenStartedTimestamp(int regenStartedTimestamp) {
		saveManager.setRegenStartedTimestamp(localSaveId, regenStartedTimestamp);
	}

	public void setPlayCount(int playCount) {
		this.playCount = playCount;
		saveManager.setPlayCount(localSaveId, playCount);
	}

	public void setIsAskRating(int isAskRating) {
		this.isAskRating = isAskRating;
		saveManager.setIsAskRating(localSaveId, isAskRating);
	}

	/// <summary>
	/// This value is written to the save only. This class keeps no field for it and has no getter.
	/// </summary>
	public void setShowRewardMsgForRating(int showRewardMsgForRating) {
		saveManager.setShowRewardMsgForRating(localSaveId, showRewardMsgForRating);
	}

	public void setLocale(LocaleConfigId localeConfigId) {
		this.localeConfigId = localeConfigId;
		saveManager.setPlayerLocale(localSaveId, localeConfigId);
		switchLanguage();
	}

	private void switchLanguage() {
		// The mapping runs from LocaleConfigId to the locale config's gameLocaleId string, then
		// through LocalizationSettings to the LanguageCode that Language uses.
		Language.SwitchLanguage(LocalizationSettings.GetLanguageEnum(LocaleCollection.localeConfigs[localeConfigId].gameLocaleId));
	}

	public void setBgmVolume(float bgmVolume) {
		this.bgmVolume = bgmVolume;
		saveManager.setBgmVolume(localSaveId, bgmVolume);
	}

	public void setEffectsVolume(float effectsVolume) {
		this.effectsVolume = effectsVolume;
		saveManager.setEffectsVolume(localSaveId, effectsVolume);
	}

	public void setEnableNotifications(bool enableNotifications) {
		this.enableNotifications = enableNotifications;
		saveManager.setEnableNotifications(localSaveId, enableNotifications);
	}

	public void setCalbeviaAccessToken(string calbeviaAccessToken) {
		this.calbeviaAccessToken = calbeviaAccessToken;
		saveManager.setCalbeviaAccessToken(localSaveId, calbeviaAccessToken);
	}

	public void setHasDataToSave(bool hasDataToSave) {
		this.hasDataToSave = hasDataToSave;
		saveManager.setHasDataToSave(localSaveId, hasDataToSave);
	}

	public void setHasMadePurchase(bool hasMadePurchase) {
		this.hasMadePurchase = hasMadePurchase;
		saveManager.setHasMadePurchase(localSaveId, hasMadePurchase);
	}

	public void setHasRemovedAds(bool hasRemovedAds) {
		this.hasRemovedAds = hasRemovedAds;
		saveManager.setHasRemovedAds(localSaveId, hasRemovedAds);
	}

	public void setHasShownRemoveAdsMenu(bool hasShownRemoveAdsMenu) {
		this.hasShownRemoveAdsMenu = hasShownRemoveAdsMenu;
		saveManager.setHasShownRemoveAdsMenu(localSaveId, hasShownRemoveAdsMenu);
	}

	public void setHasLoginToGoogle(bool hasLoginToGoogle) {
		this.hasLoginToGoogle = hasLoginToGoogle;
		saveManager.setHasLoginToGoogle(localSaveId, hasLoginToGoogle);
	}

	public void setVideoForEnergyCount(int videoForEnergyCount) {
		this.videoForEnergyCount = videoForEnergyCount;
		saveManager.setVideoForEnergyCount(localSaveId, videoForEnergyCount);
	}

	public void setVideoForEnergyTimestamp(int videoForEnergyTimestamp) {
		this.videoForEnergyTimestamp = videoForEnergyTimestamp;
		saveManager.setVideoForEnergyTimestamp(localSaveId, videoForEnergyTimestamp);
	}

	/// <summary>
	/// The videos for energy claimed today (UTC day of GameUtil's timestamps); a count stored on an
	/// earlier day counts as none.
	/// </summary>
	public int getTodayVideoForEnergyCount() {
		// Integer division by 86400 turns a timestamp into a day number. A stored value of 172800
		// (day 2) still counts at 259199, which is day 2, but counts as 0 from 259200, which is
		// day 3. The stored count itself is left unchanged until a caller writes a new one.
		if (videoForEnergyTimestamp / 86400 != GameUtil.currentTimestamp() / 86400) {
			return 0;
		}
		return videoForEnergyCount;
	}

	//gacha
	public int getGachaLevel(string gachaConfigId) {
		// A customer the player doesn't have is level 0. unlockGacha starts a customer at 1.
		if (gachas.ContainsKey(gachaConfigId)) {
			return gachas[gachaConfigId];
		}
		return 0;
	}

	/// <summary>
	/// Returns 0 for a new customer, 1 when it is already at the highest level of its rarity and
	/// 2 when it rose one level.
	/// </summary>
	public int unlockGacha(string gachaConfigId) {
		int state = 0;
		if (!gachas.ContainsKey(gachaConfigId)) {
			gachas.Add(gachaConfigId, 1);
		} else if (gachas[gachaConfigId] >= GachaCollection.GACHA_MAX_LEVEL[GachaCollection.gachaConfigs[gachaConfigId].rarity - 1]) {
			return 1;
		} else {
			gachas[gachaConfigId]++;
			state = 2;
		}
		saveManager.setGachas(localSaveId, gachas);
		return state;
	}

	public int getGachaUnlockedCount() {
		return gachas.Count;
	}

	/// <summary>
	/// Each customer beyond the starting ones adds moves to a round.
	/// </summary>
	public int getGachaMovesUnlockedCount() {
		// If the subtracted count were 3 and the added moves 2, owning 5 customers would give
		// (5-3)*2 = 4. Owning fewer than the subtracted count gives a negative number.
		return (gachas.Count - GameState.GACHA_FIRST_UNLOCK_SUBTRACT_MOVES) * GameState.GACHA_UNLOCK_ADDITION_MOVES;
	}

	public GachaConfig randomGacha() {
		List<string> gachaConfigIds = new List<string>(gachas.Keys);
		// Random.Range with int bounds excludes the top bound, so each owned customer is equally
		// likely. With no customers owned, Range(0, 0) returns 0 and the list index throws.
		return GachaCollection.gachaConfigs[gachaConfigIds[Random.Range(0, gachaConfigIds.Count)]];
	}

	//achievements
	public bool hasAchievement(AchievementConfigId achievementConfigId) {
		return achievements.ContainsKey(achievementConfigId);
	}

	/// <summary>
	/// True when the achievement's reward was collected.
	/// </summary>
	public bool getAchievementStatus(AchievementConfigId achievementConfigId) {
		// The dictionary indexer throws KeyNotFoundException for an achievement that has not been
		// gained, so check hasAchievement first, as MainScene does.
		return achievements[achievementConfigId];
	}

	public void setAchievement(AchievementConfigId achievementConfigId, bool isCollected) {
		// This adds the achievement or overwrites it. False means gained but the reward is not
		// collected yet, and true means collected, which is how MainScene picks the rewards still
		// to give.
		achievements[achievementConfigId] = isCollected;
		saveManager.setAchievements(localSaveId, achievements);
	}

	public Dictionary<AchievementConfigId, bool> getShownCalbeviaAchievements() {
		// The list is read from the save on every call and not cached. Callers write it back
		// through setShownCalbeviaAchievements, as checkCalbeviaAchievement does.
		return saveManager.getShownCalbeviaAchievements(localSaveId);
	}

	public void setShownCalbeviaAchievements(Dictionary<AchievementConfigId, bool> shownAchievements) {
		saveManager.setShownCalbeviaAchievements(localSaveId, shownAchievements);
	}

	//invited friends
	public int getInvitedFriendsCount() {
		return invitedFriends.Count;
	}

	public bool hasInvitedFriend(string friendId) {
		return invitedFriends.ContainsKey(friendId);
	}

	public void addInvitedFriend(string friendId) {
		// The dictionary works as a set: adding the same friend again leaves the count unchanged.
		invitedFriends[friendId] = true;
		saveManager.setInvitedFriends(localSaveId, invitedFriends);
	}

	//ranking
	public void setRankingPortalId(string rankingPortalId) {
		this.rankingPortalId = rankingPortalId;
		saveManager.setRankingPortalId(localSaveId, rankingPortalId);
	}

	public void setRankingScore(int rankingScore) {
		this.rankingScore = rankingScore;
		saveManager.setRankingScore(localSaveId, rankingScore);
	}

	public void setHasUnsavedRankingScore(bool hasUnsavedRankingScore) {
		this.hasUnsavedRankingScore = hasUnsavedRankingScore;
		saveManager.setHasUnsavedRankingScore(localSaveId, hasUnsavedRankingScore);
	}

	public void updateRankingData(string id, int score, string name = null, string pictureURL = null) {
		// A new id is created with its score. Name and picture change only when a name is passed,
		// so a score-only update keeps them, and a name passed with no picture clears the picture.
		if (!rankingDatas.ContainsKey(id)) {
			rankingDatas.Add(id, new RankingData(id, score));
		}
		rankingDatas[id].score = score;
		if (name != null) {
			rankingDatas[id].name = name;
			rankingDatas[id].pictureURL = pictureURL;
		}
		saveManager.setRankingDatas(localSaveId, rankingDatas);
	}

	public void deleteRankingData(string id) {
		// Removing an id that is not there changes nothing, but the rankings are saved anyway.
		rankingDatas.Remove(id);
		saveManager.setRankingDatas(localSaveId, rankingDatas);
	}

	/// <summary>
	/// Ranks the rival shops, the player and the friends by score, highest first.
	/// </summary>
	public void sortRanking() {
		// The list is rebuilt on each call. Each NPC gets a fresh entry at its initial score,
		// under its enum name as id (for example "Npc1"), with its sprite name in the picture
		// field. These entries are never added to rankingDatas.
		sortedRankingDatas = new List<RankingData>(rankingDatas.Values);
		foreach (KeyValuePair<NpcConfigId, NpcConfig> entry in NpcCollection.npcConfigs) {
			RankingData npcData = new RankingData(entry.Key.ToString(), entry.Value.initialScore);
			npcData.name = entry.Value.name;
			npcData.pictureURL = entry.Value.spriteName;
			sortedRankingDatas.Add(npcData);
		}
		// Comparing b to a sorts from the highest score down, so scores 10, 30, 20 become 30, 20,
		// 10. List.Sort is not stable, so the order of equal scores is not fixed.
		sortedRankingDatas.Sort((a, b) => b.score.CompareTo(a.score));
	}
}
