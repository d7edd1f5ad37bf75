/*
 * Shows the gacha collection as a grid of panels, one per config, plus a detail view of the
 * selected entry with its current and next-level stats. Paid spins charge coins or diamonds (no
 * diamonds while the tutorial is active), and doVidAdSpinButton spins without charging. Each spin
 * rolls a rarity band, picks a config from that band's pool, unlocks it in the player state and
 * opens the result menu. The result menu receives onHireGacha, which refreshes the panel, the
 * counts and the detail view and then awards gacha-count achievements. gachaPanels must be built
 * before any selection, because selectGacha looks panels up by id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Soomla;
using Soomla.Store;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GachaMenu : Menu {

	public delegate void OnGachaMenuClose();
	/// <summary>
	/// Optional listener invoked by onMenuClosed after the base close handling.
	/// </summary>
	public OnGachaMenuClose onGachaMenuCloseFunc;

	/// <summary>
	/// Shown in every detail field while the selected config has level 0.
	/// </summary>
	private const string HIDDEN_VALUE_PLACEHOLDER = "???";

	private string selectedGachaConfigId;
	public Text titleText;
	public Image gachaImage;
	public Text nameValueText;
	public Text levelLabelText;
	public Text levelValueText;
	public Text nextLevelValueText;
	public Text lifeLabelText;
	public Text lifeValueText;
	public Text nextLifeValueText;
	public Text pointLabelText;
	public Text pointValueText;
	public Text nextPointValueText;
	public Text abilityLabelText;
	public Text abilityValueText;
	public Text uniqueCustNumText;
    public Text uniqueMoveNumText;
    /// <summary>
    /// Result of the latest unlockGacha call; a value of 1 triggers the partial refund in the coin
    /// and diamond spin paths and is passed on to the result menu.
    /// </summary>
    private int stateLevelCheck;
	public GameObject[] gachaStars;

	public Text coinAmountText;
	public Text diamondAmountText;
	public Text regularUnlockText;
	public Text specialUnlockText;

	public GachaPanel gachaPanelPrefab;
	public Transform gachaPanelContainer;

	/// <summary>
	/// Panels keyed by config id; null until the first init, after which init only refreshes them.
	/// </summary>
	private Dictionary<string, GachaPanel> gachaPanels;

	public override void init() {
		base.init();

		this.initGachaPanels();
		this.refreshCountDisplays();
    }

	/// <summary>
	/// The first call builds one panel per config, using the panel on gachaPanelPrefab as the first
	/// and cloning it for the rest; later calls only re-read each panel's unlock level.
	/// </summary>
	private void initGachaPanels() {
		if (this.gachaPanels != null) {
			foreach (KeyValuePair<string, GachaPanel> kvPair in this.gachaPanels) {
				kvPair.Value.updatePanel();
			}
		}
		else {
			this.gachaPanels = new Dictionary<string, GachaPanel>();

			var gachaConfigCount = GachaCollection.gachaConfigs.Count;
			for (var idx = 0; idx < gachaConfigCount; idx++) {
				// The loop bound is the config count, but ids come from gachaConfigIds by index,
				// so that list must hold at least that many ids; Add throws if an id repeats.
				GachaConfig gachaConfig = GachaCollection.gachaConfigs[GachaCollection.gachaConfigIds[idx]];
				GachaPanel gachaPanel = null;
				if (this.gachaPanels.Count == 0) {
					gachaPanel = this.gachaPanelPrefab;
				}
				else {
					GameObject obj = Instantiate(this.gachaPanelPrefab.gameObject);
					gachaPanel = obj.GetComponent<GachaPanel>();
					// Passing false keeps the clone's local layout values instead of preserving
					// its world position under the new parent.
					gachaPanel.transform.SetParent(this.gachaPanelContainer, false);
				}

				gachaPanel.init(gachaConfig);
				this.gachaPanels.Add(gachaConfig.id, gachaPanel);
			}
		}	
	}

	private void refreshCountDisplays() {
		// Shows unlocked out of total, so 7 unlocked of 40 configs reads 7/40; the moves count is
		// shown on its own.
		this.uniqueCustNumText.text = GameState.instance.me.getGachaUnlockedCount().ToString() + "/" + GachaCollection.gachaConfigs.Count.ToString();
		this.uniqueMoveNumText.text = GameState.instance.me.getGachaMovesUnlockedCount().ToString();
	}

	public override void showMenu() {
		base.showMenu();

		// Opening the menu always selects the first config id, so the list must not be empty.
		this.selectGacha(GachaCollection.gachaConfigIds[0]);
	}

	/// <summary>
	/// Moves the highlight texture from the previous selection to the new one, then fills the
	/// detail view; a level of 0 means locked and hides every value.
	/// </summary>
	public void selectGacha(string gachaConfigId) {

		if (this.selectedGachaConfigId != null) {
			GachaPanel prevSelectedPanel = this.gachaPanels[this.selectedGachaConfigId];
			GameState.instance.getTexture( prevSelectedPanel.gachaPanel, "GachaPanels/uniform_base1", true);
		}

		this.selectedGachaConfigId = gachaConfigId;

		GachaPanel selectedPanel = this.gachaPanels[this.selectedGachaConfigId];
		GameState.instance.getTexture(selectedPanel.gachaPanel, "GachaPanels/uniform_base2", true);

		GachaConfig gachaConfig = GachaCollection.gachaConfigs[gachaConfigId];
        int level = GameState.instance.me.getGachaLevel(gachaConfigId);
		this.gachaImage.sprite = Resources.Load<Sprite>(gachaConfig.textureFileName);

        if (level > 0 ) {
			this.gachaImage.color = Color.white;
			this.nameValueText.text = gachaConfig.name;
            // GACHA_MAX_LEVEL is indexed by rarity - 1, so a rarity-3 config at level 2 reads its
            // cap from index 2 and shows 2/ followed by that cap.
            this.levelValueText.text = level + "/" + GachaCollection.GACHA_MAX_LEVEL[gachaConfig.rarity-1];
			this.lifeValueText.text = GachaCollection.getLife(gachaConfig, level).ToString();
			this.pointValueText.text = GachaCollection.getBill(gachaConfig, level).ToString();
            // Below the cap the next-level column is computed for level + 1; at the cap every next
            // value shows the localized MAX text.
            if (level < GachaCollection.GACHA_MAX_LEVEL[gachaConfig.rarity -1]) {
                this.nextLevelValueText.text = (level + 1) + "/" + GachaCollection.GACHA_MAX_LEVEL[gachaConfig.rarity - 1];
				this.nextLifeValueText.text = GachaCollection.getLife(gachaConfig, level + 1).ToString();
				this.nextPointValueText.text = GachaCollection.getBill(gachaConfig, level + 1).ToString();
			}
            else {
				this.nextLevelValueText.text = Language.Get("MAX");
				this.nextLifeValueText.text = Language.Get("MAX");
				this.nextPointValueText.text = Language.Get("MAX");
            }

			// Bomb and wild-card abilities share the spawn description, filled with the count and
			// the localized item name; coins and moves have their own templates, and any other
			// ability shows a dash.
			switch(gachaConfig.abilityConfigId) {
			case AbilityConfigId.AreaBomb:
				this.abilityValueText.text = string.Format(Language.Get("SPAWN_DESCRIPTION"), gachaConfig.numOfAbility, Language.Get("AREA_BOMB"));
				break;
			case AbilityConfigId.BonusCoin:
				this.abilityValueText.text = string.Format(Language.Get("BONUS_COIN"), gachaConfig.numOfAbility);
				break;
			case AbilityConfigId.ColorBomb:
				this.abilityValueText.text = string.Format(Language.Get("SPAWN_DESCRIPTION"), gachaConfig.numOfAbility, Language.Get("COLOR_BOMB"));
				break;
			case AbilityConfigId.HorBomb:
				this.abilityValueText.text = string.Format(Language.Get("SPAWN_DESCRIPTION"), gachaConfig.numOfAbility, Language.Get("CROSS_BOMB"));
				break;
			case AbilityConfigId.Move:
				this.abilityValueText.text = string.Format(Language.Get("ADD_MOVES_COUNT"), gachaConfig.numOfAbility);
				break;
			case AbilityConfigId.VerBomb:
				this.abilityValueText.text = string.Format(Language.Get("SPAWN_DESCRIPTION"), gachaConfig.numOfAbility, Language.Get("VERTICAL_BOMB"));
				break;
			case AbilityConfigId.WildCard:
				this.abilityValueText.text = string.Format(Language.Get("SPAWN_DESCRIPTION"), gachaConfig.numOfAbility, Language.Get("WILD_CARD"));
				break;
			default:
				this.abilityValueText.text = "-";
				break;
			}
		}
        else {
			this.gachaImage.color = Color.black;
			this.nameValueText.text = HIDDEN_VALUE_PLACEHOLDER;
			this.levelValueText.text = HIDDEN_VALUE_PLACEHOLDER;
			this.lifeValueText.text = HIDDEN_VALUE_PLACEHOLDER;
			this.pointValueText.text = HIDDEN_VALUE_PLACEHOLDER;
			this.abilityValueText.text = HIDDEN_VALUE_PLACEHOLDER;
			this.nextLevelValueText.text = HIDDEN_VALUE_PLACEHOLDER;
			this.nextLifeValueText.text = HIDDEN_VALUE_PLACEHOLDER;
			this.nextPointValueText.text = HIDDEN_VALUE_PLACEHOLDER;
        }

		// Always walks five stars, so gachaStars needs at least five entries; rarity 3 turns on
		// stars 0 to 2 and hides 3 and 4.
		for (var idx = 0; idx < 5; idx++) {
            if (idx < gachaConfig.rarity) {
				this.gachaStars[idx].SetActive(true);
            }
            else {
				this.gachaStars[idx].SetActive(false);
			}
		}
	}

	/// <summary>
	/// The coin cost is deducted before spinning. doSpinButton sets stateLevelCheck, so the check
	/// below sees this spin's result, and a result of 1 adds 2500 coins back. Without enough coins
	/// the buy-coin menu opens instead.
	/// </summary>
	public void onSpinButtonPress(){
		if (GameState.instance.me.coins >= GameState.REGULAR_GACHA_COIN_COST) {
			GameState.instance.me.setCoins(GameState.instance.me.coins - GameState.REGULAR_GACHA_COIN_COST);
			this.doSpinButton();
			if (stateLevelCheck == 1) {
				GameState.instance.me.setCoins (GameState.instance.me.coins + 2500);
			}
		}
		else {
			MenuManager.instance.buyCoinMenu.showMenu();
		}

	}

	/// <summary>
	/// Spins with the coin odds but charges nothing, and passes only onHireGacha and the result
	/// state to the result menu.
	/// </summary>
	public void doVidAdSpinButton(){
		
		List<string> gachaRatio = this.gachaListRandomizer (GachaCollection.COIN_GACHA_FIVE_CHANCE, GachaCollection.COIN_GACHA_FOUR_CHANCE, GachaCollection.COIN_GACHA_THREE_CHANCE, GachaCollection.COIN_GACHA_TWO_CHANCE, GachaCollection.COIN_GACHA_ONE_CHANCE, GachaCollection.COIN_GACHA_TOTAL);
		// Random.Range with int arguments excludes the upper bound, so every entry of the rolled
		// pool is equally likely.
		string sampledGacha = gachaRatio [Random.Range (0, gachaRatio.Count)];
		this.stateLevelCheck = GameState.instance.me.unlockGacha(sampledGacha);
	
		MenuManager.instance.gachaResultMenu.showMenu (sampledGacha, true, onHireGacha, this.stateLevelCheck);

	}

	public void doSpinButton(){
		
		List<string> gachaRatio = this.gachaListRandomizer (GachaCollection.COIN_GACHA_FIVE_CHANCE, GachaCollection.COIN_GACHA_FOUR_CHANCE, GachaCollection.COIN_GACHA_THREE_CHANCE, GachaCollection.COIN_GACHA_TWO_CHANCE, GachaCollection.COIN_GACHA_ONE_CHANCE, GachaCollection.COIN_GACHA_TOTAL);
		string sampledGacha = gachaRatio [Random.Range (0, gachaRatio.Count)];
		this.stateLevelCheck = GameState.instance.me.unlockGacha(sampledGacha);
	
		// onSpinButtonPress is passed along, so a spin triggered through it goes through the coin
		// check and is charged again.
		MenuManager.instance.gachaResultMenu.showMenu (sampledGacha, true, onHireGacha, onSpinButtonPress, false, this.stateLevelCheck);
	}

	public void onDiamondSpinButtonPress(){
		// While the tutorial is active the spin is allowed whatever the balance, and no diamonds
		// are taken.
		if (GameState.instance.me.diamond >= GameState.SPECIAL_GACHA_DIAMOND_COST || TutorialManager.instance.tutorialActive) {
			List<string> gachaRatio = this.gachaListRandomizer (GachaCollection.DIAMOND_GACHA_FIVE_CHANCE, GachaCollection.DIAMOND_GACHA_FOUR_CHANCE, GachaCollection.DIAMOND_GACHA_THREE_CHANCE, GachaCollection.DIAMOND_GACHA_TWO_CHANCE, GachaCollection.DIAMOND_GACHA_ONE_CHANCE, GachaCollection.DIAMOND_GACHA_TOTAL);
			string sampledGacha = gachaRatio [Random.Range (0, gachaRatio.Count)];
			if (!TutorialManager.instance.tutorialActive) {
				GameState.instance.me.setDiamond (GameState.instance.me.diamond - GameState.SPECIAL_GACHA_DIAMOND_COST);
			}
			this.stateLevelCheck = GameState.instance.me.unlockGacha(sampledGacha);
			// A result state of 1 refunds 100 diamonds, half the 200 cost, unless nothing was
			// charged (the tutorial).
			if(this.stateLevelCheck == 1 && !TutorialManager.instance.tutorialActive){GameState.instance.me.setDiamond(GameState.instance.me.diamond + 100);}
			MenuManager.instance.gachaResultMenu.showMenu (sampledGacha, true, onHireGacha, onDiamondSpinButtonPress,true, this.stateLevelCheck);
		}
		else {
			MenuManager.instance.buyDiamondMenu.showMenu();
		}
	}

	/// <summary>
	/// Picks a rarity pool from one roll in [0, gachaTotal). The thresholds are cumulative and must
	/// rise from chance_5 to chance_2: with 5, 20, 50 and 80 and a total of 100, a roll of 3 gives
	/// pool index 4, 30 gives index 2 and 90 falls through to index 0.
	/// </summary>
	public List<string> gachaListRandomizer(int chance_5, int chance_4, int chance_3, int chance_2, int chance_1,int gachaTotal){
		int idx = Random.Range (0, gachaTotal);
		List<string> gachaPoolList = null;
		if (idx < chance_5) {
			gachaPoolList = GachaCollection.rarityGachaConfigIds [4];
		} else if (idx < chance_4) {
			gachaPoolList = GachaCollection.rarityGachaConfigIds [3];
		} else if (idx < chance_3) {
			gachaPoolList = GachaCollection.rarityGachaConfigIds [2];
		} else if (idx < chance_2) {
			gachaPoolList = GachaCollection.rarityGachaConfigIds [1];
		} else {
			gachaPoolList = GachaCollection.rarityGachaConfigIds [0];
		}
		return gachaPoolList;
	}



	/// <summary>
	/// Called for a newly hired or levelled config: refreshes its panel, the counts, the ranking
	/// summary and, if it is selected, the detail view, then checks gacha-count achievements.
	/// </summary>
	public void onHireGacha(string gachaConfigId, bool isByGachaMenu) {
		GachaConfig gachaConfig = GachaCollection.gachaConfigs[gachaConfigId];

		this.gachaPanels[gachaConfigId].updatePanel();
		this.refreshCountDisplays();

		GameState.instance.mainScene.rankingMenu.refreshUniqueCustsDetails();

		// Redrawing only when this config is selected keeps the user's current selection in place.
		if (this.selectedGachaConfigId == gachaConfigId) {
			this.selectGacha(gachaConfigId);
		}

		// check whether unlocking all gachas achievement is unlocked
		var googleAchievementCount = AchievementCollection.googleAchievements.Count;
		// Each Google achievement not yet held whose GACHA requirement is met by the unlocked
		// count is recorded and saved; it is sent to Google Play only when the player is logged in
		// and connected.
		for (var idx = 0; idx < googleAchievementCount; idx++) {
			AchievementConfigId achievementConfigId = AchievementCollection.googleAchievements[idx];
			AchievementConfig achievementConfig = AchievementCollection.achievementConfigs[achievementConfigId];
			if (achievementConfig.requireKey == AchievementRequireKey.GACHA
				&& GameState.instance.me.getGachaUnlockedCount() >= achievementConfig.requireValue
				&& GameState.instance.me.hasAchievement(achievementConfigId) == false) {
				GameState.instance.me.setAchievement(achievementConfigId, false);
				if (GameState.instance.me.hasLoginToGoogle && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
					GooglePlayManager.instance.UnlockAchievementById(achievementConfig.achievementKey);
				}
				GameState.instance.saveDataToServer(0, true);
			}
		}

		var achievementCount = AchievementCollection.calbeviaAchievements.Count;
		var hasNewAchievement = false;
		// This list also requires the achievement to be claimable on this platform, and records
		// whether anything new was set so the main scene is told once after the loop.
		for (var idx = 0; idx < achievementCount; idx++) {
			AchievementConfigId achievementConfigId = AchievementCollection.calbeviaAchievements[idx];
			AchievementConfig achievementConfig = AchievementCollection.achievementConfigs[achievementConfigId];
			if (achievementConfig.requireKey == AchievementRequireKey.GACHA
				&& AchievementCollection.canClaimOnThisPlatform(achievementConfigId)
				&& GameState.instance.me.getGachaUnlockedCount() >= achievementConfig.requireValue
				&& GameState.instance.me.hasAchievement(achievementConfigId) == false) {
				GameState.instance.me.setAchievement(achievementConfigId, false);
				GameState.instance.saveDataToServer(0, true);
				hasNewAchievement = true;
			}
		}

		// checkCalbeviaAchievement is called only when the main scene is the current one.
		if (hasNewAchievement == true && GameState.instance.currentScene.sceneName == MainScene.SCENE_NAME) {
			GameState.instance.mainScene.checkCalbeviaAchievement();
		}
	}


	public void backCloseMenu() {
		this.onCloseButtonClick();
	}

	public void onCloseButtonClick() {
		// Closes with the full-hide animation, unlike the menus that use MenuHideAnimation.
		this.closeMenu("MenuFullHideAnimation");
	}

	protected override void onMenuClosed() {
		base.onMenuClosed();

		if (this.onGachaMenuCloseFunc != null) {
			this.onGachaMenuCloseFunc();
		}
	}

	/// <summary>
	/// Only the static labels are localized here; the value texts are rebuilt by selectGacha.
	/// </summary>
	public void updateLocale() {
		this.titleText.text = Language.Get("CUSTOMERS");
		this.levelLabelText.text = Language.Get("LEVEL");
		this.lifeLabelText.text = Language.Get("CUSTOMERAPPETITE");
		this.pointLabelText.text = Language.Get("CUSTOMERPOINT");
		this.regularUnlockText.text = Language.Get("REGULAR_UNLOCK");
		this.specialUnlockText.text = Language.Get("SPECIAL_UNLOCK");
		this.abilityLabelText.text = Language.Get("ABILITY");
	}
}
