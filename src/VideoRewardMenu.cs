using UnityEngine;
using UnityEngine.UI;

public class VideoRewardMenu : Menu {
	public delegate void ClaimVideoAdGetGacha();
	public ClaimVideoAdGetGacha claimVideoAdGetGachaFunc;

	public Text titleText;
	public Text descriptionText;
	public Text claimButtonText;

	private VideoRewardType videoRewardType;

	/// <summary>
	/// The reward is given when the player claims it, not on show.
	/// </summary>
	public void showMenu(VideoRewardType videoRewardType, int amount) {
		this.videoRewardType = videoRewardType;
		descriptionText.text = string.Format(Language.Get("VIDEO_REWARD_ENERGY"), 1);
		base.showMenu();
	}

	/// <summary>
	/// A free spin from a video goes through claimVideoAdGetGachaFunc when a scene has set it.
	/// </summary>
	public void onClaimButtonClick() {
		closeMenu("MenuHideAnimation");
		if (videoRewardType == VideoRewardType.OneEnergyPowerup) {
			GameState.instance.me.setEnergy(GameState.instance.me.energy + 1);
			GameState.instance.me.setVideoForEnergyCount(GameState.instance.me.getTodayVideoForEnergyCount() + 1);
			GameState.instance.me.setVideoForEnergyTimestamp(GameUtil.currentTimestamp());
			GameState.instance.saveDataToServer(0, true);
		} else if (claimVideoAdGetGachaFunc != null) {
			claimVideoAdGetGachaFunc();
		}
	}

	public void backCloseMenu() {
		onClaimButtonClick();
	}

	public override void updateLocale() {
		titleText.text = Language.Get("VIDEO_REWARD_TITLE");
		claimButtonText.text = Language.Get("CLAIM_REWARD");
	}
}
