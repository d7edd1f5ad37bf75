/*
 * Singleton that owns every popup menu and the shared blocker behind them, and tracks open menus
 * as a stack whose last entry is the topmost. init must run first: it creates the stack,
 * initializes each menu and hooks every menu's show and hide callbacks to onShowMenu and
 * onHideMenu. Those callbacks push and pop the stack and call blockerShowMenu, which reorders the
 * top menu in the hierarchy, toggles the coin, diamond and energy panels and hands the menu to the
 * blocker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {
	private static MenuManager _instance;

	/// <summary>
	/// Becomes true when the first menu is pushed and false when the stack empties;
	/// getIsShowingMenu also counts an active loading menu.
	/// </summary>
	private bool isShowingMenu;
	private List<Menu> showingMenus;

	public Transform menuPanel;
	/// <summary>
	/// True once updateResourcePanelParent has moved the coin, diamond and energy panels under
	/// another parent; init resets it to false.
	/// </summary>
	public bool resourcePanelInMenuPanel;

	public CoinPanel coinPanel;
	public DiamondPanel diamondPanel;
	public EnergyPanel energyPanel;

	public AnnouncementMenu announcementMenu;
	public AskEnjoyingMenu askEnjoyingMenu;
	public AskFeedBackMenu askFeedBackMenu;
	public AskRatingMenu askRatingMenu;
	public AskUpdateMenu askUpdateMenu;
	public BuyCoinMenu buyCoinMenu;
	public BuyDiamondMenu buyDiamondMenu;
	public BuyEnergyMenu buyEnergyMenu;
	public ConfirmMenu confirmMenu;
	public FriendsMenu friendsMenu;
	public RankingWinMenu rankingWinMenu;
	public MessageMenu messageMenu;
	public PlayMenu playMenu;
	public ResultsMenu resultsMenu;
	public GachaMenu gachaMenu;
	public ErrorMenu errorMenu;
	public SaveDataMenu saveDataMenu;
	public SettingsMenu settingsMenu;
	public CalbeviaRewardMenu calbeviaRewardMenu;
	public VideoRewardMenu videoRewardMenu;
	public GachaResultMenu gachaResultMenu;
	public GachaRefundMenu gachaRefundMenu;
	public ConfirmExitMenu confirmExitMenu;
	public PromoConfirmExitMenu promoConfirmExitMenu;
	public PauseMenu pauseMenu;
	public CharacterInfoMenu characterInfoMenu;
	public RankingNotificationMenu rankingNotificationMenu;
	public LoadingMenu loadingMenu;
	public ThanksMenu thanksMenu;
	public RemoveAdsMenu removeAdsMenu;
	public LanguageMenu languageMenu;

	public Blocker blocker;
	/// <summary>
	/// Set while the blocker covers everything through blockerHideAll(true); it blocks
	/// closeHighestMenu, and showing a menu or emptying the stack clears it.
	/// </summary>
	public bool isHidingAll;

	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this);
		}
	}

    public static MenuManager instance {
        get {
            // When accessed before any Awake, the instance is found in the scene and kept across
            // scene loads; null is returned if none exists.
            if (_instance == null) {
                _instance = FindObjectOfType<MenuManager>();
                if (_instance != null) {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }

    public void debugInit() {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll();
    }

	/// <summary>
	/// Must run before any menu is shown, because onShowMenu and onHideMenu use the list created
	/// here. A new menu field also needs its init call and both callback assignments here.
	/// </summary>
	public void init() {
		resourcePanelInMenuPanel = false;
		isShowingMenu = false;
		showingMenus = new List<Menu>();
		announcementMenu.init();
		blocker.init();
		askUpdateMenu.init();
		askEnjoyingMenu.init();
		askFeedBackMenu.init();
		askRatingMenu.init();
		buyCoinMenu.init();
		buyDiamondMenu.init();
		buyEnergyMenu.init();
		confirmMenu.init();
		friendsMenu.init();
		messageMenu.init();
		playMenu.init();
		resultsMenu.init();
		errorMenu.init();
		saveDataMenu.init();
		settingsMenu.init();
		rankingWinMenu.init();
		gachaMenu.init();
		gachaResultMenu.init();
		gachaRefundMenu.init();
		calbeviaRewardMenu.init();
		videoRewardMenu.init();
		confirmExitMenu.init();
		promoConfirmExitMenu.init();
		pauseMenu.init();
		characterInfoMenu.init();
		rankingNotificationMenu.init();
		loadingMenu.init();
		thanksMenu.init();
		removeAdsMenu.init();
		languageMenu.init();

		announcementMenu.onShowMenuFunc = onShowMenu;
		askEnjoyingMenu.onShowMenuFunc = onShowMenu;
		askFeedBackMenu.onShowMenuFunc = onShowMenu;
		askUpdateMenu.onShowMenuFunc = onShowMenu;
		askRatingMenu.onShowMenuFunc = onShowMenu;
		buyCoinMenu.onShowMenuFunc = onShowMenu;
		buyDiamondMenu.onShowMenuFunc = onShowMenu;
		buyEnergyMenu.onShowMenuFunc = onShowMenu;
		confirmMenu.onShowMenuFunc = onShowMenu;
		friendsMenu.onShowMenuFunc = onShowMenu;
		messageMenu.onShowMenuFunc = onShowMenu;
		playMenu.onShowMenuFunc = onShowMenu;
		resultsMenu.onShowMenuFunc = onShowMenu;
		errorMenu.onShowMenuFunc = onShowMenu;
		saveDataMenu.onShowMenuFunc = onShowMenu;
		settingsMenu.onShowMenuFunc = onShowMenu;
		rankingWinMenu.onShowMenuFunc = onShowMenu;
		gachaMenu.onShowMenuFunc = onShowMenu;
		gachaResultMenu.onShowMenuFunc = onShowMenu;
		gachaRefundMenu.onShowMenuFunc = onShowMenu;
		calbeviaRewardMenu.onShowMenuFunc = onShowMenu;
		videoRewardMenu.onShowMenuFunc = onShowMenu;
		confirmExitMenu.onShowMenuFunc = onShowMenu;
		promoConfirmExitMenu.onShowMenuFunc = onShowMenu;
		pauseMenu.onShowMenuFunc = onShowMenu;
		characterInfoMenu.onShowMenuFunc = onShowMenu;
		rankingNotificationMenu.onShowMenuFunc = onShowMenu;
		loadingMenu.onShowMenuFunc = onShowMenu;
		thanksMenu.onShowMenuFunc = onShowMenu;
		removeAdsMenu.onShowMenuFunc = onShowMenu;
		languageMenu.onShowMenuFunc = onShowMenu;

		announcementMenu.onHideMenuFunc = onHideMenu;
		askEnjoyingMenu.onHideMenuFunc = onHideMenu;
		askFeedBackMenu.onHideMenuFunc = onHideMenu;
		askUpdateMenu.onHideMenuFunc = onHideMenu;
		askRatingMenu.onHideMenuFunc = onHideMenu;
		buyCoinMenu.onHideMenuFunc = onHideMenu;
		buyDiamondMenu.onHideMenuFunc = onHideMenu;
		buyEnergyMenu.onHideMenuFunc = onHideMenu;
		confirmMenu.onHideMenuFunc = onHideMenu;
		friendsMenu.onHideMenuFunc = onHideMenu;
		messageMenu.onHideMenuFunc = onHideMenu;
		playMenu.onHideMenuFunc = onHideMenu;
		resultsMenu.onHideMenuFunc = onHideMenu;
		errorMenu.onHideMenuFunc = onHideMenu;
		saveDataMenu.onHideMenuFunc = onHideMenu;
		settingsMenu.onHideMenuFunc = onHideMenu;
		rankingWinMenu.onHideMenuFunc = onHideMenu;
		gachaMenu.onHideMenuFunc = onHideMenu;
		gachaResultMenu.onHideMenuFunc = onHideMenu;
		gachaRefundMenu.onHideMenuFunc = onHideMenu;
		calbeviaRewardMenu.onHideMenuFunc = onHideMenu;
		videoRewardMenu.onHideMenuFunc = onHideMenu;
		confirmExitMenu.onHideMenuFunc = onHideMenu;
		promoConfirmExitMenu.onHideMenuFunc = onHideMenu;
		pauseMenu.onHideMenuFunc = onHideMenu;
		characterInfoMenu.onHideMenuFunc = onHideMenu;
		rankingNotificationMenu.onHideMenuFunc = onHideMenu;
		loadingMenu.onHideMenuFunc = onHideMenu;
		thanksMenu.onHideMenuFunc = onHideMenu;
		removeAdsMenu.onHideMenuFunc = onHideMenu;
		languageMenu.onHideMenuFunc = onHideMenu;
	}

	/// <summary>
	/// True covers everything through the blocker. False restores the normal state: with menus
	/// open, the blocker moves to the first sibling and the topmost menu is shown again; otherwise
	/// the blocker is hidden.
	/// </summary>
	public void blockerHideAll(bool hideAll, bool showLoadingText = true) {
		if (hideAll) {
			isHidingAll = true;
			blocker.hideAll(showLoadingText);
		} else {
			if (showingMenus.Count > 0) {
				blocker.transform.SetAsFirstSibling();
				blockerShowMenu(showingMenus[showingMenus.Count - 1].gameObject);
			} else {
				isHidingAll = false;
				blocker.hideMenu();
			}
		}
	}

	private void blockerShowMenu(GameObject menu) {
		isHidingAll = false;

		// In the game scene the resource panels appear for every menu except the character info
		// menu.
		if (GameState.instance.currentScene.sceneName == GameScene.SCENE_NAME && menu != instance.characterInfoMenu.gameObject) {
			instance.showResourcePanel(true);
		}
		// When the resource panels live in the menu panel, an ordinary menu is placed just under
		// the coin panel so the panels draw over it. Gacha, gacha result and loading menus, and
		// any menu opened while a gacha menu is active, go to the very end and cover the panels.
		if (resourcePanelInMenuPanel &&
			menu != instance.gachaMenu.gameObject && menu != instance.gachaResultMenu.gameObject &&
			!instance.gachaMenu.gameObject.activeSelf && !instance.gachaResultMenu.gameObject.activeSelf &&
			menu != instance.loadingMenu.gameObject) {
			// Example: with the coin panel at 5 and the menu at 2, the menu lands at 4 and the
			// coin panel stays at 5, directly above it.
			menu.transform.SetSiblingIndex(coinPanel.transform.GetSiblingIndex() - 1);
		} else {
			menu.transform.SetAsLastSibling();
		}

		blocker.showMenu(menu);
	}

	public void closeAllMenu() {
		for (int a = 0; a < showingMenus.Count; a++) {
			showingMenus[a].gameObject.SetActive(false);
		}
		showingMenus.Clear();
		isHidingAll = false;
		blocker.hideMenu();
		isShowingMenu = false;
	}

	public void closeHighestMenu() {
		// Back input is ignored while loading or hiding all; otherwise the topmost menu gets
		// backCloseMenu, and a menu without that method ignores it. The stack must be non-empty,
		// since index Count - 1 is read unchecked.
		if (!loadingMenu.gameObject.activeSelf && !isHidingAll) {
			showingMenus[showingMenus.Count - 1].SendMessage("backCloseMenu", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void showConfirmExit() {
		// Opens the promo exit prompt only when no exit prompt and no loading menu is active, so
		// repeated calls open nothing while one is up.
		if (!loadingMenu.gameObject.activeSelf && !confirmExitMenu.gameObject.activeSelf && !promoConfirmExitMenu.gameObject.activeSelf) {
			promoConfirmExitMenu.showMenu();
		}
	}

	public bool getIsShowingMenu() {
		if (isShowingMenu || loadingMenu.gameObject.activeSelf) {
			return true;
		}
		return false;
	}

	void onShowMenu(Menu menu) {
		if (showingMenus.Count == 0) {
			isShowingMenu = true;
		}

		// A menu already in the stack is not pushed or repositioned again, and none of the checks
		// below run for it.
		for (int a = showingMenus.Count - 1; a >= 0; a--) {
			if (menu == showingMenus[a]) {
				return;
			}
		}

		blockerShowMenu(menu.gameObject);

		showingMenus.Add(menu);

		// Each newly shown menu also runs these checks. An unsaved ranking score is sent outside
		// the game scene unless the temporary portal id is set. Exit banner data is fetched if it
		// is neither fetched nor in progress. A failed version fetch is retried, and the update
		// prompt check runs.
		if (GameState.instance.me.hasUnsavedRankingScore && GameState.instance.currentScene.sceneName != GameScene.SCENE_NAME && GameState.instance.me.rankingPortalId != GameState.TEMP_RANKING_PORTAL_ID) {
			RankingManager.instance.saveRankingScore(GameState.instance.me.rankingScore);
		}

		if (!GameState.instance.retrievedGameExitBannerData && !GameState.instance.retrievingGameExitBannerData) {
			GameState.instance.initGameExitBannerData();
		}

		if (GameState.instance.retrieveVersionEnum == GameState.RetrieveVersionEnum.Failed) {
			GameState.instance.RetrieveVersionData();
		}

		GameState.instance.CheckShowAskUpdateMenu();
	}

	void onHideMenu(Menu menu) {
		// Searches from the top and removes only the first match; a null menu, or one not in the
		// stack, leaves the stack unchanged.
		if (showingMenus.Count > 0 && menu != null) {
			for (int a = showingMenus.Count - 1; a >= 0; a--) {
				if (menu == showingMenus[a]) {
					showingMenus.RemoveAt(a);
					break;
				}
			}
		}

		// After a gacha menu hides, the three panels move back to the end so they draw above the
		// remaining menus.
		if (menu == instance.gachaMenu || menu == instance.gachaResultMenu) {
			coinPanel.transform.SetAsLastSibling();
			diamondPanel.transform.SetAsLastSibling();
			energyPanel.transform.SetAsLastSibling();
		}

		// With nothing left, the flags reset, the panels hide in the game scene and the blocker
		// goes away; otherwise the new topmost menu is positioned and shown again.
		if (showingMenus.Count == 0) {
			isShowingMenu = false;
			isHidingAll = false;
			if (GameState.instance.currentScene.sceneName == GameScene.SCENE_NAME) {
				instance.showResourcePanel(false);
			}
			blocker.hideMenu();
		} else {
			blockerShowMenu(showingMenus[showingMenus.Count - 1].gameObject);
		}
	}

	public void updateCoinsAmountDisplay() {
		// The gacha menu shows its own coin count, so it is refreshed together with the shared
		// panel; the diamond method works the same way.
		coinPanel.updateCoinsAmountDisplay();
		gachaMenu.coinAmountText.text = GameUtil.formatInteger(GameState.instance.me.coins);
	}

	public void updateDiamondAmountDisplay() {
		diamondPanel.updateDiamondAmountDisplay();
		gachaMenu.diamondAmountText.text = GameUtil.formatInteger(GameState.instance.me.diamond);
	}

	public void showResourcePanel(bool isShow) {
		coinPanel.gameObject.SetActive(isShow);
		diamondPanel.gameObject.SetActive(isShow);
		energyPanel.gameObject.SetActive(isShow);
	}

	public void updateResourcePanelParent(Transform parent) {
		// Sets the flag that blockerShowMenu reads, then moves the panels to the end of the new
		// parent in coin, diamond, energy order, so energy ends up last.
		resourcePanelInMenuPanel = true;
		coinPanel.transform.SetParent(parent);
		diamondPanel.transform.SetParent(parent);
		energyPanel.transform.SetParent(parent);
		coinPanel.transform.SetAsLastSibling();
		diamondPanel.transform.SetAsLastSibling();
		energyPanel.transform.SetAsLastSibling();
	}

	public void updateLocale() {
		announcementMenu.updateLocale();
		askUpdateMenu.updateLocale();
		blocker.updateLocale();
		askEnjoyingMenu.updateLocale();
		askRatingMenu.updateLocale();
		askFeedBackMenu.updateLocale();
		buyCoinMenu.updateLocale();
		buyDiamondMenu.updateLocale();
		buyEnergyMenu.updateLocale();
		confirmMenu.updateLocale();
		friendsMenu.updateLocale();
		messageMenu.updateLocale();
		playMenu.updateLocale();
		resultsMenu.updateLocale();
		errorMenu.updateLocale();
		saveDataMenu.updateLocale();
		settingsMenu.updateLocale();
		rankingWinMenu.updateLocale();
		gachaMenu.updateLocale();
		gachaResultMenu.updateLocale();
		gachaRefundMenu.updateLocale();
		calbeviaRewardMenu.updateLocale();
		videoRewardMenu.updateLocale();
		confirmExitMenu.updateLocale();
		promoConfirmExitMenu.updateLocale();
		pauseMenu.updateLocale();
		characterInfoMenu.updateLocale();
		rankingNotificationMenu.updateLocale();
		thanksMenu.updateLocale();
		removeAdsMenu.updateLocale();
		languageMenu.updateLocale();
		loadingMenu.updateLocale();
	}
}
