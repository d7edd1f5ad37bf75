/// <summary>
/// Plain data record for one achievement: how it is rewarded, its numeric id and text key, three
/// reward amounts, the kind of requirement with its threshold, and the platform string that
/// AchievementCollection.canClaimOnThisPlatform checks. The constructor copies each argument into
/// the field of the same name.
/// </summary>
public class AchievementConfig {
	public AchievementRewardType achievementRewardType;
	public int achievementId;
	public string achievementKey;
	public int gcoinAmount;
	public int coinAmount;
	public int diamondAmount;
	public AchievementRequireKey requireKey;
	public int requireValue;
	public string platform;
	
	public AchievementConfig(
		AchievementRewardType achievementRewardType,
		int achievementId,
		string achievementKey,
		int gcoinAmount,
		int coinAmount,
		int diamondAmount,
		AchievementRequireKey requireKey,
		int requireValue,
		string platform) {
		this.achievementRewardType = achievementRewardType;
		this.achievementId = achievementId;
		this.achievementKey = achievementKey;
		this.gcoinAmount = gcoinAmount;
		this.coinAmount = coinAmount;
		this.diamondAmount = diamondAmount;
		this.requireKey = requireKey;
		this.requireValue = requireValue;
		this.platform = platform;
	}
}
