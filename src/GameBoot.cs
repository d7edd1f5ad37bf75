using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does what the game's Unity scenes did: creates the game's objects and connects them. Each
/// public field of an engine type gets a blank child named after it when its component is added,
/// so only the fields that must point at particular objects are set here. Everything is built
/// inactive, then the roots are activated in order: the collections and the singletons wake
/// before GameState, whose Start (init) runs on the first frame.
/// </summary>
public class GameBoot {
	static List<GameObject> roots;
	static GameObject prefabs;

	public static void boot() {
		roots = new List<GameObject>();
		// Prefabs stay under a holder that is never activated, so they act only through their copies.
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		GameObject collections = root("Collections");
		collections.AddComponent<AbilityCollection>();
		collections.AddComponent<AchievementCollection>();
		collections.AddComponent<CoinCollection>();
		collections.AddComponent<GachaCollection>();
		collections.AddComponent<IAPCollection>();
		collections.AddComponent<LocaleCollection>();
		collections.AddComponent<NpcCollection>();
		manager<AudioManager>();
		manager<IAPManager>();
		manager<VideoAdManager>();
		LocalizationManager localization = manager<LocalizationManager>();
		TutorialManager tutorial = manager<TutorialManager>();
		manager<RankingManager>();

		MenuManager menuManager = manager<MenuManager>();
		GameObject menuPanel = menuManager.menuPanel.gameObject;
		menuManager.blocker = add<Blocker>(menuPanel, "Blocker");
		foreach (FieldInfo field in typeof(MenuManager).GetFields()) {
			if (field.FieldType.IsSubclassOf(typeof(Menu))) {
				field.SetValue(menuManager, labels(path(menuPanel, field.FieldType.Name).AddComponent(field.FieldType)));
			}
		}
		menuManager.coinPanel = add<CoinPanel>(menuManager.gameObject, "CoinPanel");
		menuManager.diamondPanel = add<DiamondPanel>(menuManager.gameObject, "DiamondPanel");
		menuManager.energyPanel = add<EnergyPanel>(menuManager.gameObject, "EnergyPanel");
		menuManager.loadingMenu.gameObject.AddComponent<RawImage>();
		menuManager.loadingMenu.gameObject.AddComponent<Animator>().entryEndMessage = "onAnimationEnded";
		menuManager.buyCoinMenu.packNameTexts = row<Text>(menuManager.buyCoinMenu, "packNameText", 3);
		menuManager.buyCoinMenu.packCostTexts = row<Text>(menuManager.buyCoinMenu, "packCostText", 3);
		menuManager.buyEnergyMenu.videoButtonText.transform.SetParent(menuManager.buyEnergyMenu.videoButton.transform, false);
		menuManager.buyDiamondMenu.packDiamondTexts = row<Text>(menuManager.buyDiamondMenu, "packDiamondText", 5);
		menuManager.buyDiamondMenu.packPriceTexts = row<Text>(menuManager.buyDiamondMenu, "packPriceText", 5);
		labels(menuManager.friendsMenu.friendPanelPrefab.AddComponent<FriendPanel>()).transform.SetParent(menuManager.friendsMenu.panelContainer.transform, false);
		prefab(menuManager.messageMenu.messagePanelPrefab).AddComponent<MessagePanel>();
		GachaMenu gachaMenu = menuManager.gachaMenu;
		gachaMenu.gachaStars = System.Array.ConvertAll(row<Transform>(gachaMenu, "gachaStar", 5), star => star.gameObject);
		gachaMenu.gachaPanelPrefab = add<GachaPanel>(gachaMenu.gachaPanelContainer.gameObject, "GachaPanel");
		GachaResultMenu gachaResultMenu = menuManager.gachaResultMenu;
		button(gachaResultMenu.shareButton);
		button(gachaResultMenu.spinAgainButton).name = "ReSpinButton";
		path(gachaResultMenu.spinAgainButton, "Text").AddComponent<Text>();
		path(gachaResultMenu.spinAgainButton, "Image").AddComponent<Image>();
		add<DiamondPanel>(gachaResultMenu.gameObject, "DiamondPanel");
		add<CoinPanel>(gachaResultMenu.gameObject, "CoinPanel");
		prefab(gachaResultMenu.confettiEffect);
		gachaResultMenu.upLevelText.transform.SetParent(gachaResultMenu.levelUpGO.transform, false);
		gachaResultMenu.newText.transform.SetParent(gachaResultMenu.newGO.transform, false);
		// The card's reveal ends with two animation events: the spin-again button, then the refund notice.
		gachaResultMenu.gameObject.AddComponent<Animator>().entryEndMessage = "showSpinAgainButton";
		gachaResultMenu.gameObject.AddComponent<Animator>().entryEndMessage = "showGachaRefund";

		Calbevia calbevia = manager<Calbevia>();
		calbevia.gameObject.AddComponent<CalbeviaContainer>();
		GameObject canvas = calbevia.calbeviaCanvas;
		canvas.AddComponent<CanvasScaler>();
		calbevia.pnlMainPortrait = pnlMain(canvas, "PnlMainPortrait");
		calbevia.pnlLoginPortrait = pnlLogin(canvas, "PnlLoginPortrait");
		calbevia.pnlMainLandscape = pnlMain(canvas, "PnlMainLandscape");
		calbevia.pnlLoginLandscape = pnlLogin(canvas, "PnlLoginLandscape");
		calbevia.pnlMessage = add<PnlMessage>(canvas, "PnlMessage");
		calbevia.pnlLoading = add<PnlLoading>(canvas, "PnlLoading");
		calbevia.gameId = 104;
		calbevia.enPremiumCurrency = "Diamonds";
		calbevia.jpPremiumCurrency = "ダイヤモンド";
		calbevia.zhTwPremiumCurrency = "鑽石";
		calbevia.zhCnPremiumCurrency = "钻石";
		calbevia.esPremiumCurrency = "Diamantes";
		calbevia.idPremiumCurrency = "Berlian";
		calbevia.koPremiumCurrency = "다이아몬드";

		StartSplashScene startSplashScene = scene<StartSplashScene>();
		add<LocalizedTextMesh>(startSplashScene.uiPanel, "Title").keyValue = "SUSHI_SNATCH";

		MainScene mainScene = scene<MainScene>();
		GameObject mainPanel = mainScene.uiPanel;
		mainScene.rankingMenu = add<RankingMenu>(mainPanel, "RankingMenu");
		mainScene.mainMenuSceneManager = add<MainMenuSceneManager>(mainPanel, "MainMenuSceneManager");
		path(mainScene.mainMenuSceneManager.gameObject, "Canvas/PlaySub");
		path(mainPanel, "Background").AddComponent<RawImage>().gameObject.AddComponent<AnimateBGTexture>();

		GameScene gameScene = scene<GameScene>();
		// The match-3 manager stays outside uiPanel: JSFUtils.gm finds it only while it is active.
		JSFGameManager gm = add<JSFGameManager>(gameScene.gameObject, "JSFGameManager");
		gameScene.jsfWinningConditions = gm.gameObject.AddComponent<JSFWinningConditions>();
		GameObject pieces = gm.pieceManager;
		tutorial.verticalPiece = pieces.AddComponent<JSFVerticalPiece>();
		tutorial.horizontalPiece = pieces.AddComponent<JSFHorizontalPiece>();
		gm.pieceTypes = new JSFPieceDefinition[] { pieces.AddComponent<JSFPieceDefinition>(), tutorial.verticalPiece, tutorial.horizontalPiece, pieces.AddComponent<JSFBombPiece>() };
		prefab(gm.powerOrbEffect).AddComponent<PowerOrb>().tag = "PuzzlePowerAnimation";
		GameObject gamePanel = gameScene.uiPanel;
		GamePlaySceneManager gpsm = add<GamePlaySceneManager>(gamePanel, "GamePlaySceneManager");
		gameScene.gamePlaySceneManager = gpsm;
		gpsm.splashNoMove.SetActive(false);
		localization.custDialogue_0 = seat(gpsm.ph_0, 0, gm);
		localization.custDialogue_1 = seat(gpsm.ph_1, 1, gm);
		localization.custDialogue_2 = seat(gpsm.ph_2, 2, gm);
		localization.custDialogue_3 = seat(gpsm.ph_3, 3, gm);
		// The coins bounce off the walls left, right and below the seats, and are collected by the score board above them.
		wall(gpsm.cwc_0, -7, 6, 1, 20);
		wall(gpsm.cwc_1, 7, 6, 1, 20);
		wall(gpsm.cwc_2, 0, -2, 15, 1);
		wall(gpsm.scoreBoardCollider, 0, 12, 4, 4).gameObject.layer = LayerMask.NameToLayer("ScoreCollector");
		prefab(gpsm.cSprite).AddComponent<CoinScript>().gameObject.AddComponent<Rigidbody2D>().tag = "SpawnCoin";
		prefab(gpsm.tempCustPlaceHolder).AddComponent<SpriteRenderer>().gameObject.AddComponent<CCommon>();
		path(gpsm.tempCustPlaceHolder, "mouthPos");
		ChainCoinSpawner chainSpawner = add<ChainCoinSpawner>(gamePanel, "ChainCoinSpawner");
		chainSpawner.gpsManager = gpsm.gameObject;
		ComboPopUp comboPopUp = popUp<ComboPopUp>(gpsm.comboBox);
		comboPopUp.jsfGameManager = gm.gameObject;
		comboPopUp.chainSpawner = chainSpawner.gameObject;
		comboPopUp.piecesManager = pieces;
		// The orb starts beside the combo box, not under it: the box is switched off between combos.
		comboPopUp.comboOrbSpawnPos.transform.SetParent(gpsm.transform, false);
		gm.comboBox = gpsm.comboBox;
		gameScene.comboPopUp = comboPopUp;
		ChainPopUp chainPopUp = popUp<ChainPopUp>(gpsm.chainBox);
		chainPopUp.jsfGameManager = gm.gameObject;
		chainPopUp.chainSpawner = chainSpawner.gameObject;
		gameScene.chainPopUp = chainPopUp;
		GameObject topBar = path(gpsm.canvasDisplay, "TopBar");
		gameScene.scoreIndicator.name = "ScoreIndicator";
		gameScene.scoreIndicator.transform.SetParent(path(topBar, "ScoreBoard").transform, false);
		localization.uiTopCoinsTotalText.transform.SetParent(topBar.transform, false);
		localization.uiTopMoveText.transform.SetParent(topBar.transform, false);
		localization.startMoveSplashText.transform.SetParent(gpsm.splashStart.transform, false);
		localization.newHighScoreText.transform.SetParent(gpsm.canvasDisplay.transform, false);
		localization.noMoveSplashText.transform.SetParent(gpsm.splashNoMove.transform, false);
		localization.shopCloseSplashText.transform.SetParent(gpsm.canvasDisplay.transform, false);
		path(gamePanel, "Hole").AddComponent<SpriteRenderer>().gameObject.AddComponent<HoleInImage>();
		path(prefabs, "HorizontalEffect/Effect").AddComponent<horFXScript>();

		tutorial.tutorialPages = new List<TutorialPage>();
		TutorialPart_14 part14 = page<TutorialPart_14>(tutorial);
		part14.tempChangePieceLogic = tutorial.verticalPiece;
		path(part14.fingerPointer, "PosOff/Pointer").AddComponent<SpriteRenderer>();
		page<TutorialPart_15>(tutorial);
		page<TutorialPart_15_A>(tutorial);
		TutorialPart_16 part16 = page<TutorialPart_16>(tutorial);
		part16.tempChangePieceLogic = tutorial.horizontalPiece;
		path(part16.fingerPointer, "PosOff/Pointer").AddComponent<SpriteRenderer>();
		page<TutorialPart_17>(tutorial);
		path(page<TutorialPart_18>(tutorial).fingerPointer, "PosOff/Pointer").AddComponent<SpriteRenderer>();
		page<TutorialPart_19>(tutorial);
		page<TutorialPart_19_B>(tutorial);
		page<TutorialPart_20>(tutorial).interactableGO = onClick(button(menuManager.resultsMenu.continueButtonText, "ContinueButton"), menuManager.resultsMenu.onContinueButtonClick);
		page<TutorialPart_21>(tutorial);
		page<TutorialPart_Gacha_00>(tutorial).interactableGO = onClick(button(mainScene.gachaButtonText, "GachaButton"), mainScene.onGachaButtonClick);
		page<TutorialPart_Gacha_01>(tutorial);
		page<TutorialPart_Gacha_02>(tutorial).numberOfUniqueCharBeforeGacha = 10;
		// The tutorial's free spin is the diamond one.
		TutorialPart_Gacha_03 gacha03 = page<TutorialPart_Gacha_03>(tutorial);
		gacha03.interactableGO = onClick(button(gachaMenu.specialUnlockText, "SpecialUnlockButton"), gachaMenu.onDiamondSpinButtonPress);
		gacha03.spinDescription = gachaMenu.specialUnlockText;
		page<TutorialPart_Gacha_04>(tutorial).gachaAcceptBtn = onClick(button(gachaResultMenu.acceptButtonText, "AcceptButton"), gachaResultMenu.onAcceptButtonClicked);
		page<TutorialPart_Gacha_05>(tutorial);
		page<TutorialPart_Gacha_06>(tutorial).interactableGO = gachaMenu.gachaPanelPrefab.gameObject;
		page<TutorialPart_Gacha_07>(tutorial).interactableGO = gachaResultMenu.spinAgainButton;
		page<TutorialPart_Gacha_08>(tutorial);
		page<TutorialPart_Part2_00>(tutorial).interactableGO = onClick(button(path(gachaMenu.gameObject, "CloseButton")), gachaMenu.onCloseButtonClick);
		page<TutorialPart_Part2_01>(tutorial).interactableGO = onClick(button(mainScene.playButtonText, "PlayButton"), mainScene.showPlayMenu);
		TutorialPart_Part2_02 part2_02 = page<TutorialPart_Part2_02>(tutorial);
		// The last page: the power-ups of PlayMenu, whose Play button starts the round.
		TutorialPart_22 part22 = page<TutorialPart_22>(tutorial);
		GameObject playMenu = menuManager.playMenu.gameObject;
		part22.playButton = onClick(button(path(playMenu, "PlayButton")), mainScene.onPlayButtonClick);
		part22.toDeactivateGO = new List<GameObject> { part22.playButton };
		part22.allToTicksGo = new List<GameObject>();
		// A power-up's tick starts hidden and shows when it is pressed, before page 22's own check.
		foreach (Transform powerUp in row<Transform>(menuManager.playMenu, "PowerUp", 3)) {
			GameObject powerTick = path(powerUp.gameObject, "PowerTick");
			powerTick.SetActive(false);
			part22.allToTicksGo.Add(onClick(button(powerUp.gameObject), () => powerTick.SetActive(true)));
		}
		// Part2_02 waits for PlayMenu to open and lifts its first power-up; page 22 then asks for all of them.
		part2_02.interactableGO = part22.allToTicksGo[0];

		GameState gameState = manager<GameState>();
		gameState.startSplashScene = startSplashScene;
		gameState.mainScene = mainScene;
		gameState.gameScene = gameScene;

		foreach (GameObject gameObject in roots) {
			gameObject.SetActive(true);
		}
	}

	static GameObject root(string name) {
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		roots.Add(gameObject);
		return gameObject;
	}

	static T manager<T>() where T : Component {
		return root(typeof(T).Name).AddComponent<T>();
	}

	static T scene<T>() where T : Scene {
		T scene = manager<T>();
		into(scene, scene.uiPanel);
		return scene;
	}

	/// <summary>
	/// What a component shows goes under the panel that its code hides and shows.
	/// </summary>
	static void into(Component component, GameObject panel) {
		for (int i = component.transform.childCount - 1; i >= 0; i--) {
			Transform child = component.transform.GetChild(i);
			if (child != panel.transform) {
				child.SetParent(panel.transform, false);
				child.SetAsFirstSibling();
			}
		}
	}

	/// <summary>
	/// The child at a path like "A/B", made where missing.
	/// </summary>
	static GameObject path(GameObject parent, string names) {
		foreach (string name in names.Split('/')) {
			Transform child = parent.transform.Find(name);
			if (child == null) {
				child = new GameObject(name).transform;
				child.SetParent(parent.transform, false);
			}
			parent = child.gameObject;
		}
		return parent;
	}

	static T add<T>(GameObject parent, string name) where T : Component {
		return (T)labels(path(parent, name).AddComponent<T>());
	}

	/// <summary>
	/// A button's label sits on its button, so that hiding the button hides it: the Text fields
	/// "connectButtonText", "txtBtnOk" and "btnRedeemTxt" go under "connectButton", "btnOk" and
	/// "btnRedeem".
	/// </summary>
	static Component labels(Component component) {
		foreach (FieldInfo field in component.GetType().GetFields()) {
			string name = field.Name;
			if (field.FieldType == typeof(Text) && (name.EndsWith("ButtonText") || name.StartsWith("txtBtn") || name.EndsWith("Txt"))) {
				Transform button = component.transform.Find(name.StartsWith("txtBtn") ? "b" + name.Substring(4) : name.Remove(name.Length - (name.EndsWith("Txt") ? 3 : 4)));
				if (button != null) {
					((Text)field.GetValue(component)).transform.SetParent(button, false);
				}
			}
		}
		return component;
	}

	static T[] row<T>(Component parent, string name, int count) where T : Component {
		T[] row = new T[count];
		for (int i = 0; i < count; i++) {
			row[i] = add<T>(parent.gameObject, name + i);
		}
		return row;
	}

	static GameObject prefab(GameObject gameObject) {
		gameObject.transform.SetParent(prefabs.transform, false);
		return gameObject;
	}

	/// <summary>
	/// The handler that the scene sets on a button (kept when the tutorial removes its own listeners).
	/// </summary>
	static GameObject onClick(GameObject button, UnityEngine.Events.UnityAction handler) {
		button.GetComponent<Button>().onClick.AddPersistentListener(handler);
		return button;
	}

	static GameObject button(GameObject gameObject) {
		gameObject.AddComponent<Image>();
		gameObject.AddComponent<Button>();
		return gameObject;
	}

	/// <summary>
	/// A button made in its label's place, with the label on it.
	/// </summary>
	static GameObject button(Text label, string name) {
		GameObject gameObject = button(path(label.transform.parent.gameObject, name));
		gameObject.transform.SetSiblingIndex(label.transform.GetSiblingIndex());
		label.transform.SetParent(gameObject.transform, false);
		return gameObject;
	}

	static T page<T>(TutorialManager tutorial) where T : TutorialPage {
		T page = add<T>(tutorial.gameObject, typeof(T).Name);
		tutorial.tutorialPages.Add(page);
		return page;
	}

	/// <summary>
	/// A customer's seat, in a row above the board: tagged for targetScript, with its "Damage" and
	/// "targetImg" children and the speech bubble that LocalizationManager fills.
	/// </summary>
	static RandomizeDialogue seat(GameObject seat, int index, JSFGameManager gm) {
		seat.tag = "cPlaceHolder" + index;
		seat.transform.position = new Vector3(index * 3 - 4.5f, 8, 0);
		targetScript target = seat.AddComponent<targetScript>();
		target.inGameManager = seat.transform.parent.gameObject;
		target.jsfGameManager = gm.gameObject;
		add<DamageScript>(seat, "Damage").damageTextDisplay.AddComponent<Text>();
		path(seat, "targetImg");
		return target.dialogueBox.AddComponent<RandomizeDialogue>();
	}

	static BoxCollider2D wall(GameObject wall, float x, float y, float width, float height) {
		wall.transform.position = new Vector3(x, y, 0);
		BoxCollider2D box = wall.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		return box;
	}

	static T popUp<T>(GameObject box) where T : Component {
		box.AddComponent<Animator>();
		path(box, "Content").AddComponent<Text>();
		path(box, "Plus/Content").AddComponent<Text>();
		path(box, "Title/TitleImage").AddComponent<Image>();
		return box.AddComponent<T>();
	}

	/// <summary>
	/// The sign-in panel with the scene's English texts, which the portal's translations replace
	/// once they come.
	/// </summary>
	static PnlLogin pnlLogin(GameObject parent, string name) {
		PnlLogin pnlLogin = add<PnlLogin>(parent, name);
		pnlLogin.txtPlaceholderEmail.text = "Email";
		pnlLogin.txtPlaceholderPassword.text = "Password";
		pnlLogin.txtBtnLogin.text = "Log In";
		pnlLogin.txtBtnFacebook.text = "Log in with Facebook";
		return pnlLogin;
	}

	static PnlMain pnlMain(GameObject parent, string name) {
		PnlMain pnlMain = add<PnlMain>(parent, name);
		GameObject main = pnlMain.gameObject;
		PnlMainGames games = add<PnlMainGames>(main, "PnlMainGames");
		pnlMain.pnlMainGames = games;
		into(games, games.scroll);
		item<GnGameItem>(games.panelGameItem, games.panel);
		PnlMainFreeGcoins freeGcoins = add<PnlMainFreeGcoins>(main, "PnlMainFreeGcoins");
		pnlMain.pnlMainFreeGcoins = freeGcoins;
		into(freeGcoins, freeGcoins.scroll);
		item<GnRewardItem>(freeGcoins.panelRewardItem, freeGcoins.panel);
		PnlMainShop shop = add<PnlMainShop>(main, "PnlMainShop");
		pnlMain.pnlMainShop = shop;
		into(shop, shop.scroll);
		item<GnShopItem>(shop.panelShopItem, shop.panel);
		pnlMain.pnlMainPromoCode = add<PnlMainPromoCode>(main, "PnlMainPromoCode");
		into(pnlMain.pnlMainPromoCode, pnlMain.pnlMainPromoCode.panel);
		PnlMainOffers offers = add<PnlMainOffers>(main, "PnlMainOffers");
		pnlMain.pnlMainOffers = offers;
		into(offers, offers.offersContainer);
		item<GnOfferItem>(offers.panelOfferItem, offers.panel).gameObject.AddComponent<LayoutElement>();
		offers.scroll.AddComponent<ScrollRect>().gameObject.AddComponent<ScrollRectSnap>();
		offers.offersLeftArrow.gameObject.AddComponent<Animator>();
		offers.offersRightArrow.gameObject.AddComponent<Animator>();
		pnlMain.pnlMainHelp = add<PnlMainHelp>(main, "PnlMainHelp");
		into(pnlMain.pnlMainHelp, pnlMain.pnlMainHelp.panel);
		return pnlMain;
	}

	/// <summary>
	/// A list's first row, which the list reuses and copies for the others.
	/// </summary>
	static T item<T>(GameObject template, GameObject panel) where T : Component {
		template.transform.SetParent(panel.transform, false);
		return (T)labels(template.AddComponent<T>());
	}
}
