/*
 * Runs the gameplay scene. On start it clears callbacks other menus left on shared singletons,
 * sends diamond purchases to its own handler, links the winning-conditions game-over callback to
 * endGame, and initialises the gameplay manager. When the game ends, a coroutine waits for score
 * animations and flying objects to settle. Only then does it switch to game over, submit the
 * ranking score, show results and possibly an interstitial ad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameScene : Scene
{
    public const string SCENE_NAME = "Game";

    public JSFWinningConditions jsfWinningConditions;
    public GamePlaySceneManager gamePlaySceneManager;
    public ComboPopUp comboPopUp;
    public ChainPopUp chainPopUp;
    public Text scoreIndicator;

    private JSFGameManager gm { get { return JSFUtils.gm; } }

    private void Awake()
    {
        sceneName = SCENE_NAME;
        // The panel starts hidden and is hidden again once the results menu opens in
        // waitForScoreEnd.
        uiPanel.SetActive(false);
    }

    public override void startScene()
    {
        base.startScene();
		Debug.Log ("game scene");

        // Clearing these handlers stops callbacks set up by other menus from firing while a game
        // is running.
        GameState.instance.onSushiLoginSuccessCBFunc = null;
        GameState.instance.onLoadServerDataFunc = null;
        GameState.instance.onBannerAdLoadedFunc = null;
        MenuManager.instance.messageMenu.onMessageCountUpdateFunc = null;
        MenuManager.instance.buyDiamondMenu.doFriendsButtonClickFunc = null;
        MenuManager.instance.calbeviaRewardMenu.showCalbeviaUIFunc = null;
        MenuManager.instance.videoRewardMenu.claimVideoAdGetGachaFunc = null;
        MenuManager.instance.friendsMenu.onInvitedFriendCBFunc = null;
        MenuManager.instance.gachaMenu.onGachaMenuCloseFunc = null;
        IAPManager.instance.onBoughtFunc = onBoughtDiamond;
        Calbevia.Instance.OnCloseFunc = null;
        Calbevia.Instance.OnUserNotFoundErrorFunc = null;

        MenuManager.instance.showResourcePanel(false);

        // This goes through GameState.instance.gameScene rather than this object, so game over
        // reaches whichever GameScene that field holds.
        jsfWinningConditions.onGameOverFunc = GameState.instance.gameScene.endGame;
        onSceneReady();
    }

    public override void onSceneReady()
    {
        base.onSceneReady();

        gamePlaySceneManager.currentState = GamePlaySceneManager.GPSMState.justActive;
        gamePlaySceneManager.init();

        if (GameState.instance.eligibleToShowAd()) GameState.instance.requestInterstitialAd();
    }

    public override void endScene()
    {
        // Hands screen sleep back to the device's own setting once the scene ends.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        base.endScene();
    }

    public override void updateLocale()
    {
        comboPopUp.updateLocale();
        chainPopUp.updateLocale();
    }

    public void endGame()
    {
        StartCoroutine(waitForScoreEnd());
    }

    IEnumerator waitForScoreEnd()
    {
        // Polled once per frame until the chain box's base layer leaves the "ComboBox 1" state,
        // the animated score equals the real score, and no SpawnCoin or FlyingSushi objects
        // remain.
        while (gamePlaySceneManager.chainBox.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ComboBox 1")
            || gamePlaySceneManager.score != gamePlaySceneManager.animScore || GameObject.FindGameObjectsWithTag("SpawnCoin").Length > 0 || GameObject.FindGameObjectsWithTag("FlyingSushi").Length > 0)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1.0f);

        gm.gameState = JSFGameState.GameOver;
        gamePlaySceneManager.endGame();

        RankingManager.instance.updateRankingScore(GameState.instance.lastCoinsGained);

        MenuManager.instance.resultsMenu.showMenu();

        if (TutorialManager.instance.tutorialActive)
        {
            TutorialManager.instance.openNextTutorialPage();
        }

        uiPanel.SetActive(false);

        // A true flag shows the ad and becomes false, and a false flag becomes true, so eligible
        // endings show an ad every other time.
        if (GameState.instance.eligibleToShowAd())
        {
            if (GameState.instance.isShowInterstitialWhenGameEnds) GameState.instance.ShowInterstitialAd();
            GameState.instance.isShowInterstitialWhenGameEnds = !GameState.instance.isShowInterstitialWhenGameEnds;
        }
    }

    public void onBoughtDiamond(string itemId)
    {
        IAPConfigId id = IAPCollection.GetIAPConfigId(itemId);
        // Adds the product's configured diamondValue to the current balance, so 100 diamonds plus
        // a 50-diamond pack gives 150.
        GameState.instance.me.setDiamond(GameState.instance.me.diamond + IAPCollection.iapConfigs[id].diamondValue);
        MenuManager.instance.buyDiamondMenu.updateAdsText();
        MenuManager.instance.thanksMenu.showMenu(ThanksEnum.ReceiveDiamonds, IAPCollection.iapConfigs[id].diamondValue);
		//set flag for asking to overwrite local data
		GameState.instance.askedToOverwriteData = false;
        GameState.instance.saveDataToServer(1, true);
    }
}
