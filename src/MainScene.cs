using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu: play, the customers (gacha), friends, inbox, settings, the portal and the
/// ranking. On each start it shows what waits for the player: the language choice, the
/// announcements, the update prompt, the rating prompt and the portal rewards gained.
/// </summary>
public class MainScene : Scene {
	public const string SCENE_NAME = "Main";

	public RankingMenu rankingMenu;
	public MainMenuSceneManager mainMenuSceneManager;

	public Text playButtonText;
	public Text gachaButtonText;
	public Text friendsButtonText;
	public Text messageButtonText;
	public Text settingsButtonText;
	public Text calbeviaButtonText;

	void Awake() {
		sceneName = SCENE_NAME;
	}

	public override void init() {
		base.init();
		mainMenuSceneManager.init();
	}

	public override void startScene() {
		base.startScene();
		GameState.instance.onLoadServerDataFunc = refreshDisplays;
		MenuManager.instance.calbeviaRewardMenu.showCalbeviaUIFunc = onCalbeviaButtonClick;
		// The game scene's handler credits a purchase made here as well.
		IAPManager.instance.onBoughtFunc = GameState.instance.gameScene.onBoughtDiamond;
		if (GameState.instance.eligibleToShowAd()) {
			GameState.instance.onBannerAdLoadedFunc = onBannerAdLoaded;
			GameState.instance.requestAndShowBannerAd();
		}
		Calbevia.Instance.OnUserNotFoundErrorFunc = GameState.instance.onCalbeviaUserNotFound;

		MenuManager.instance.showResourcePanel(true);
		refreshDisplays();

		if (GameState.instance.askForLanguage) {
			GameState.instance.askForLanguage = false;
			MenuManager.instance.languageMenu.showMenu();
		}
		if (!TutorialManager.instance.tutorialActive) {
			GameState.instance.checkShowAnnouncement();
			GameState.instance.CheckShowAskUpdateMenu();
			if (GameState.instance.me.isAskRating == 0) {
				MenuManager.instance.askEnjoyingMenu.showMenu();
			}
			checkCalbeviaAchievement();
			if (GameState.instance.eligibleToShowRemoveAdsMenu() && !GameState.instance.me.hasShownRemoveAdsMenu) {
				GameState.instance.me.setHasShownRemoveAdsMenu(true);
				MenuManager.instance.removeAdsMenu.showMenu();
			}
		}
	}

	public override void updateLocale() {
		playButtonText.text = Language.Get("PLAY");
		gachaButtonText.text = Language.Get("CUSTOMERS");
		friendsButtonText.text = Language.Get("FRIENDS_TITLE");
		messageButtonText.text = Language.Get("INBOX");
		settingsButtonText.text = Language.Get("SETTINGS");
		calbeviaButtonText.text = Language.Get("MORE_GAMES");
		rankingMenu.updateLocale();
		// GameState.updateLocale reaches the tutorial pages through here.
		TutorialManager.instance.updateLocale();
	}

	void refreshDisplays() {
		MenuManager.instance.updateCoinsAmountDisplay();
		MenuManager.instance.updateDiamondAmountDisplay();
		MenuManager.instance.energyPanel.updateEnergyAmountDisplay();
		rankingMenu.init();
	}

	/// <summary>
	/// The Play button opens the power-up choice (PlayMenu), whose Play button starts the round.
	/// </summary>
	public void showPlayMenu() {
		MenuManager.instance.playMenu.showMenu();
	}

	/// <summary>
	/// One energy a round. Spending it below the capacity starts the regeneration if none runs, and
	/// the energy-full notice is scheduled. The new player's first round opens the tutorial.
	/// </summary>
	public void onPlayButtonClick() {
		PlayerData me = GameState.instance.me;
		if (me.energy > 0) {
			me.setEnergy(me.energy - 1);
			if (me.energy < me.energyCapacity) {
				if (GameState.instance.nextEnergyRegenTimestamp < 0) {
					GameState.instance.startEnergyRegenTimestamp(GameUtil.currentTimestamp());
				}
				GameState.instance.scheduleLocalNotifications();
			}
			GameState.instance.saveDataToServer(0, true);
			GameState.instance.goToScene(GameState.instance.gameScene);
			if (TutorialManager.instance.tutorialActive && TutorialManager.instance.currentPageIndex < 0) {
				TutorialManager.instance.openNextTutorialPage();
			}
		} else {
			MenuManager.instance.buyEnergyMenu.showMenu();
		}
	}

	public void onGachaButtonClick() {
		MenuManager.instance.gachaMenu.showMenu();
	}

	public void onMessageButtonClick() {
		MenuManager.instance.messageMenu.showMenu();
	}

	public void onSettingsButtonClick() {
		MenuManager.instance.settingsMenu.showMenu();
	}

	/// <summary>
	/// Signs in to Facebook first when needed; the friends list is filled when the friends arrive.
	/// </summary>
	public void onFriendsButtonClick() {
		if (GameState.instance.fbState == FacebookState.LoadedFbData) {
			MenuManager.instance.friendsMenu.showMenu();
		} else {
			MenuManager.instance.blockerHideAll(true, true);
			GameState.instance.loginToFacebook(onFriendsButtonClick);
		}
	}

	/// <summary>
	/// The portal gets the achievements whose reward the player has not collected yet.
	/// </summary>
	public void onCalbeviaButtonClick() {
		List<int> rewardIds = new List<int>();
		foreach (AchievementConfigId achievementConfigId in AchievementCollection.calbeviaAchievements) {
			if (GameState.instance.me.hasAchievement(achievementConfigId) && !GameState.instance.me.getAchievementStatus(achievementConfigId)) {
				rewardIds.Add(AchievementCollection.achievementConfigs[achievementConfigId].achievementId);
			}
		}
		Calbevia.Instance.SetRedeemableReward(rewardIds);
		Calbevia.Instance.Open();
	}

	/// <summary>
	/// Shows the reward menu for the first portal achievement gained and not shown yet, and
	/// records it as shown.
	/// </summary>
	public void checkCalbeviaAchievement() {
		PlayerData me = GameState.instance.me;
		Dictionary<AchievementConfigId, bool> shownAchievements = me.getShownCalbeviaAchievements();
		foreach (AchievementConfigId achievementConfigId in AchievementCollection.calbeviaAchievements) {
			if (me.hasAchievement(achievementConfigId) && !me.getAchievementStatus(achievementConfigId)
				&& !shownAchievements.ContainsKey(achievementConfigId)) {
				shownAchievements[achievementConfigId] = true;
				me.setShownCalbeviaAchievements(shownAchievements);
				MenuManager.instance.calbeviaRewardMenu.showMenu(achievementConfigId);
				return;
			}
		}
	}

	void onBannerAdLoaded() {
		GameState.instance.showBannerAd(true);
	}
}
