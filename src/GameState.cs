using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;
using Facebook;
public class GameState : MonoBehaviour {
	public const string CURRENT_VERSION = "1.42";
	public const int CURRENT_VERSION_INT = 142;

	public const int ENERGY_REGEN_SECONDS = 1800;
	public const int REQUEST_ENERGY_COOLDOWN_SECONDS = 86400;
	public const int DEFAULT_ENERGY_CAPACITY = 5;
	public const int MAX_ENERGY_CAPACITY = 99;
	public const int DEFAULT_COINS = 0;
	public const int DEFAULT_DIAMONDS = 0;
	public const float APPETITE_INCREMENT_PER_LEVEL = 0.2f;
	public const int BILL_INCREMENT_PER_LEVEL = 1;
	public const int INVITE_FRIEND_REWARD_LIMIT = 100;
	public const int INVITE_FRIEND_DIAMOND_REWARD = 5;
	public const int REGULAR_GACHA_COIN_COST = 5000;
	public const int SPECIAL_GACHA_DIAMOND_COST = 200;
	public const int GACHA_UNLOCK_ADDITION_MOVES = 5;
	public const int GACHA_FIRST_UNLOCK_SUBTRACT_MOVES = 10;
	public const int FIVE_ENERGY_DIAMOND_COST = 100;
	public const int GIVE_RATING_DIAMOND_REWARD = 200;
	public const int REMOVE_ADS_DIAMOND_COST = 500;
	public const string TEMP_RANKING_PORTAL_ID = "201";
	public const int VIDEO_FOR_ENERGY_DAILY_LIMIT = 5;
	public const int PLAY_COUNT_BEFORE_SHOW_AD = 6;
	public const int PLAY_COUNT_BEFORE_SHOW_REMOVE_AD_MENU = 7;
	public const int PLAY_COUNT_BEFORE_ASK_RATING = 4;

	public const string CALBEVIA_ADMIN_ID = "1";

	public delegate void OnFacebookLoginSuccess();
	public delegate void OnSushiLoginSuccessCB();
	public delegate void OnPingSuccessArg(System.Object arg);
	public delegate void OnLoadServerData();
	public delegate void OnPingSuccess();
	public delegate void OnPingFail();
	public delegate void OnRetrieveFBFriends();
	public delegate void UpdateCoinTotalAmountDisplay();
	public delegate void UpdateEnergyAmountDisplay();
	public delegate void UpdateEnergyTickDisplay(int timeLeftToNextRegen);
	public delegate void UpdateDiamondAmountDisplay();
	public delegate void OnBannerAdLoaded();
	public enum RetrieveAnnouncementEnum {None, Retrieving, Retrieved}
	public enum RetrieveVersionEnum {None, Retrieving, Retrieved, Failed}

	public const int SHOW_REWARD_MSG_FOR_RATING = 1;
	public const int SHOW_REWARD_MSG_FOR_FEEDBACK = 2;

	public const float FB_INIT_TIMEOUT_TIME = 8f;
	public const float FB_API_TIMEOUT_TIME = 8f;
	private const float PING_WAITING_TIME = 2f;

	private static GameState _instance;
	
	public bool isInit = false;
	public bool isInitializingCalbevia = false;
	
	bool hasResetGoogleAchievements = false;

	public bool retrievedGameExitBannerData = false;
	public bool retrievingGameExitBannerData = false;

	public bool askForLanguage = false;
	public bool showRankingEndedError = false;

	[HideInInspector]
	public Scene currentScene;
	public Scene previousScene;
	public StartSplashScene startSplashScene;
	public MainScene mainScene;
	public GameScene gameScene;
	public Dictionary<string, Texture> textures;

	public Text mainMenuCoinText;

	public InterstitialAd interstitial;
	public BannerView bannerView;
	public bool isBannerAdLoaded = false;
	public bool isShowInterstitialWhenGameEnds = false;

	public OnBannerAdLoaded onBannerAdLoadedFunc;
	public OnFacebookLoginSuccess onFacebookLoginSuccessFunc;
	public OnPingSuccess onPingSuccessFunc;
	public OnPingSuccessArg onPingSuccessArgFunc;
	public OnPingFail onPingFailFunc;
	public OnRetrieveFBFriends onRetrieveFBFriendsFunc;
	public OnSushiLoginSuccessCB onSushiLoginSuccessCBFunc;
	public OnLoadServerData onLoadServerDataFunc;

	public UpdateCoinTotalAmountDisplay updateCoinTotalAmountFunc;
	public UpdateDiamondAmountDisplay updateDiamondAmountDisplayFunc;
	public UpdateEnergyAmountDisplay updateEnergyAmountDisplayFunc;
	public UpdateEnergyTickDisplay updateEnergyTickDisplayFunc;

	Ping ping;
	float pingStartTime;
	object pingArg;

	public PlayerData me;
	public int nextEnergyRegenTimestamp = -1;

	public JSONNode tempServerData = null;
	public bool askedToOverwriteData = false;

	public bool isAutoSave = false;

	public string localSaveId = string.Empty;
	public int lastCoinsGained = 0;

	public Dictionary<string, FBFriend> invitableFriends;
	public Dictionary<string, FBFriend> installedFriends;
	
	public FacebookState fbState = FacebookState.NotInitialized;
	bool isInitingFb = false;
	bool isLoggingInFb = false;
	bool isCallingFbApi = false;

	bool initialConnectToGooglePlay = true;

	public bool hasRequestedToShowVideoGacha = false;

	public RetrieveAnnouncementEnum retrieveAnnouncementEnum;
	public List<AnnouncementConfig> announcementConfigs;
	public bool isShownAnnouncement;

	public RetrieveVersionEnum retrieveVersionEnum;
	public AskUpdateEnum askUpdateEnum;

	void Awake() {
		if(_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this);
		}
	}

	void Start() {
		init();
	}
	
	void init() {
		if(!isInit) {
			askedToOverwriteData = false;
			invitableFriends = new Dictionary<string, FBFriend>();
			installedFriends = new Dictionary<string, FBFriend>();
			textures = new Dictionary<string, Texture>();

			isBannerAdLoaded = false;
			string adUnitId = string.Empty;
	        #if UNITY_ANDROID
	        adUnitId = "YOUR_BANNER_AD_UNIT_ID";
	        #elif UNITY_IPHONE
			#else
	        adUnitId = "unexpected platform";
	        #endif
			bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
			bannerView.AdLoaded += onBannerLoaded;

			SA_Singleton<AndroidGoogleAnalytics>.instance.StartTracking();
			SA_Singleton<AndroidGoogleAnalytics>.instance.EnableAdvertisingIdCollection(true);

			GooglePlayConnection.ActionConnectionResultReceived += onGooglePlayConnectionResultReceived;
			GooglePlayManager.ActionAchievementUpdated += onGooglePlayAchievementUpdated;

			localSaveId = string.Empty;

			//init calbevia
			Calbevia.Instance.Init(GnDisplayMode.Portrait, CURRENT_VERSION);
			Calbevia.Instance.OnLoginFunc = onCalbeviaLogin;
			Calbevia.Instance.OnClaimRewardFunc = onClaimCalbeviaAchievement;
			Calbevia.Instance.OnPurchaseFunc = onCalbeviaPurchaseItem;
			Calbevia.Instance.OnCalbeviaFBLoginFunc = OnFBLoginSuccess;
			Calbevia.Instance.OnClaimPromoCodeFunc = onCalbeviaClaimPromoCode;
			instance.onRetrieveFBFriendsFunc = retrieveFBFriendsCB;
			instance.updateCoinTotalAmountFunc = MenuManager.instance.updateCoinsAmountDisplay;
			instance.updateDiamondAmountDisplayFunc = MenuManager.instance.updateDiamondAmountDisplay;
			instance.updateEnergyAmountDisplayFunc = MenuManager.instance.energyPanel.updateEnergyAmountDisplay;
			instance.updateEnergyTickDisplayFunc = MenuManager.instance.energyPanel.updateEnergyTickDisplay;

			me = new PlayerData();
			me.debugData();
			me.loadLocalData();

			startSplashScene.init();
			mainScene.init();
			gameScene.init();

			IAPManager.instance.init();
			VideoAdManager.Instance.Init();
			RankingManager.instance.init();
			updateLocale();

			AudioManager.Instance.SetBgmVolume(me.bgmVolume);
			AudioManager.Instance.SetSfxVolume(me.effectsVolume);

			MenuManager.instance.init();

			mainScene.rankingMenu.init();
			initEnergyTimer();
			initGameExitBannerData();

			fbState = FacebookState.IsInitializing;

			isInitingFb = true;
			Invoke("onFBInitTimeout", FB_INIT_TIMEOUT_TIME);
			FB.Init(fbInit, onHideUnity);
			
			Calbevia.Instance.OnRetrieveServerData = onCalbeviaRetrieveServerData;
			AudioManager.Instance.Init();
			Debug.Log("VOLUME BGM:" + me.bgmVolume);
			AudioManager.Instance.SetBgmVolume(me.bgmVolume);
			AudioManager.Instance.SetSfxVolume(me.effectsVolume);
			TutorialManager.instance.init();

			goToScene(startSplashScene);

			isInit = true;

			announcementConfigs = new List<AnnouncementConfig>();
			InitAnnouncementData();
			RetrieveVersionData();
		}
	}
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static GameState instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<GameState>();
				if (_instance != null) {
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	//----- Unity Events ------
	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (Calbevia.Instance.isOpen) {
				Calbevia.Instance.Close ();
            } else if (!TutorialManager.instance.tutorialActive){
                bool showConfirmExit = true;
				if (MenuManager.instance.getIsShowingMenu ()) {
                    showConfirmExit = false;
					MenuManager.instance.closeHighestMenu ();
				}
                if (showConfirmExit) {
                    MenuManager.instance.showConfirmExit();
				}
			}
		}

		if(ping != null) {
			if(ping.isDone) {
				this.ping = null;
				if(this.pingArg != null) {
					if(this.onPingSuccessArgFunc != null) {
						this.onPingSuccessArgFunc(pingArg);
						onPingSuccessArgFunc = null;
					}
					this.pingArg = null;
				} else {
					if(this.onPingSuccessFunc != null) {
						this.onPingSuccessFunc();
						onPingSuccessFunc = null;
					}
				}
			} else {
				float elapsedTime = Time.time - pingStartTime;
				if(elapsedTime > PING_WAITING_TIME) {
					this.ping = null;
					if(this.onPingFailFunc != null) {
						this.onPingFailFunc();
						onPingFailFunc = null;
					}
				}
			}
		}
	}


	public void goToScene(Scene scene) {
		if(currentScene == null || currentScene.sceneName == StartSplashScene.SCENE_NAME || TutorialManager.instance.tutorialActive) {
			doGoToScene(scene);
		} else {
			MenuManager.instance.loadingMenu.showMenu(scene);
		}
	}

	public void doGoToScene(Scene scene) {
		if(currentScene != null) {
			currentScene.endScene();
			previousScene = currentScene;
		}
		MenuManager.instance.closeAllMenu();
		
		currentScene = scene;
		currentScene.startScene();
	}
	//announcement
	public void InitAnnouncementData () {
		string appId = "104";
		string platform = Application.platform.ToString().ToLower();
		string localeId = LocaleCollection.localeConfigs[me.localeConfigId].gameLocaleId.ToLower();
        retrieveAnnouncementEnum = RetrieveAnnouncementEnum.Retrieving;
		NetworkManager.callHttpGet("https://graph.games-portal.example/getannouncements/" + appId + "/" + platform + "/" + localeId, InitAnnouncementDataCB, InitAnnouncementDataError);
	}

	void InitAnnouncementDataCB (string res) {
		MenuManager.instance.blockerHideAll(false, true);
        retrieveAnnouncementEnum = RetrieveAnnouncementEnum.Retrieved;
		JSONNode n = JSON.Parse(res);
		string error = NetworkManager.checkError(n);
		if(error == null) {
			JSONArray announcementsData = JSONNode.Parse(res) as JSONArray;

			foreach( JSONNode announcementData in announcementsData){
				AnnouncementConfig announcementConfig = new AnnouncementConfig(announcementData);
				announcementConfigs.Add(announcementConfig);
				getTexture(MenuManager.instance.announcementMenu.announcementTexture, announcementConfig.attachmentUrl, false);
			}
            if (announcementConfigs.Count > 0 || MenuManager.instance.announcementMenu.enabled)
            {
                if (GameState.instance.currentScene.sceneName == MainScene.SCENE_NAME)
                {
                    MenuManager.instance.blockerHideAll(false, true);
                    MenuManager.instance.announcementMenu.showMenu();
                }
            }
		}
	}

	void InitAnnouncementDataError () {
		MenuManager.instance.blockerHideAll(false, true);
		retrieveAnnouncementEnum = RetrieveAnnouncementEnum.None;
		MenuManager.instance.announcementMenu.messageText.text = Language.Get("CONNECTION_TIMEOUT_MSG");
	}

	public void RetrieveVersionData(){		
		string platform = Application.platform.ToString().ToLower();
		retrieveVersionEnum = RetrieveVersionEnum.Retrieving;
		NetworkManager.callHttpGet(NetworkManager.AppUrl + "version/" + platform, RetrieveVersionDataCB, RetrieveVersionDataError);
	}
	
	void RetrieveVersionDataCB (string res) {
		retrieveVersionEnum = RetrieveVersionEnum.Retrieved;
		JSONNode n = JSON.Parse(res);
		string error = NetworkManager.checkError(n);

		Debug.Log(res);
		if(error == null) {
			int requiredVersion = n["Required"].AsInt;
			int optionalVersion = n["Optional"].AsInt;
			if (requiredVersion > CURRENT_VERSION_INT) {
				//Ask Update game with forceUpdateType
				askUpdateEnum = AskUpdateEnum.RequiredUpdateGame;
			} else if (optionalVersion > CURRENT_VERSION_INT) {
				//Ask Update game with updateType
				askUpdateEnum = AskUpdateEnum.OptionalUpdateGame;
			} 
			CheckShowAskUpdateMenu();
		}
	}
	
	void RetrieveVersionDataError () {
		retrieveVersionEnum = RetrieveVersionEnum.Failed;
		instance.askUpdateEnum = AskUpdateEnum.None;
	}

	public void CheckShowAskUpdateMenu () {
		if ((instance.askUpdateEnum != AskUpdateEnum.None) && 
		    (instance.currentScene.sceneName == MainScene.SCENE_NAME) && 
		    !TutorialManager.instance.isActiveAndEnabled) {
			MenuManager.instance.askUpdateMenu.showMenu();
		}
	}

	public void checkShowAnnouncement () {
        if (announcementConfigs.Count > 0 || MenuManager.instance.announcementMenu.enabled)
        {
            if (!instance.isShownAnnouncement && retrieveAnnouncementEnum == RetrieveAnnouncementEnum.Retrieved && instance.currentScene.sceneName == MainScene.SCENE_NAME)
            {
                MenuManager.instance.blockerHideAll(false, true);
                MenuManager.instance.announcementMenu.showMenu();
            }
        }
	}

	void initEnergyTimer() {
		Observable.Where(Observable.Interval(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale), x => nextEnergyRegenTimestamp > 0).Subscribe(x => {
			int currentTimestamp = GameUtil.currentTimestamp();
			int timeLeft = nextEnergyRegenTimestamp - currentTimestamp;
			if(timeLeft <= 0) {
				int energyToAdd = timeLeft * -1 / ENERGY_REGEN_SECONDS;
				int baseEnergyToAdd = energyToAdd * 1 + 1;
				if((me.energy + baseEnergyToAdd) < me.energyCapacity) {
                    int newRegenTimestamp = nextEnergyRegenTimestamp + (energyToAdd * ENERGY_REGEN_SECONDS);
					instance.me.setRegenStartedTimestamp(newRegenTimestamp);
                    nextEnergyRegenTimestamp = newRegenTimestamp + ENERGY_REGEN_SECONDS;
					timeLeft = nextEnergyRegenTimestamp - currentTimestamp;
				} else {
					timeLeft = -1;
				}
				int newEnergyValue = me.energy + baseEnergyToAdd;
				if(newEnergyValue > me.energyCapacity) {
					newEnergyValue = me.energyCapacity;
				}
				me.setEnergy(newEnergyValue);
				saveDataToServer(0, true);
            }
			if(updateEnergyTickDisplayFunc != null) {
				updateEnergyTickDisplayFunc(timeLeft);
			}
		});
	}

	public void startEnergyRegenTimestamp(int startTimestamp) {
		nextEnergyRegenTimestamp = startTimestamp + ENERGY_REGEN_SECONDS;
		instance.me.setRegenStartedTimestamp(startTimestamp);
		if(updateEnergyTickDisplayFunc != null) {
			int currentTimestamp = GameUtil.currentTimestamp();
			int timeLeft = nextEnergyRegenTimestamp - currentTimestamp;
			updateEnergyTickDisplayFunc(timeLeft);
		}
	}

	public void stopEnergyRegenTimestamp() {
		nextEnergyRegenTimestamp = -1;
		instance.me.setRegenStartedTimestamp(-1);
		if(updateEnergyTickDisplayFunc != null) {
			updateEnergyTickDisplayFunc(-1);
		}
	}

	//local notification
	public void cancelAllLocalNotifications() {
		SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications();
	}

	public void scheduleLocalNotifications() {
		cancelAllLocalNotifications ();

		if (!instance.me.enableNotifications) {
			return;
		}
		 
		int currentTimestamp = GameUtil.currentTimestamp();
		int timeScheduled = instance.nextEnergyRegenTimestamp - currentTimestamp;
		timeScheduled += (me.energyCapacity - me.energy - 1) * ENERGY_REGEN_SECONDS;
		SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(Language.Get("SUSHI_SNATCH"), Language.Get("ENERGY_REFILLED_NOTIFICATION").Replace("&#39;", "'"), timeScheduled);
		Debug.Log("scheduling in " + timeScheduled);
	}

	//internet check
	public void checkInternetConnection(OnPingSuccess onPingSuccessFunc, OnPingSuccessArg onPingSuccessArgFunc, System.Object pingArg, OnPingFail onPingFailFunc) {
		this.onPingSuccessFunc = onPingSuccessFunc;
		this.onPingSuccessArgFunc = onPingSuccessArgFunc;
		this.pingArg = pingArg;
		this.onPingFailFunc = onPingFailFunc;
		bool isConnected = false;
		switch(Application.internetReachability) {
        case NetworkReachability.ReachableViaCarrierDataNetwork:
			isConnected = true;
			break;
        case NetworkReachability.ReachableViaLocalAreaNetwork:
			isConnected = true;
			break;
		default:
			isConnected = false;
			break;
		}
		if(!isConnected) {
			MenuManager.instance.blockerHideAll(false, true);
			if(onPingFailFunc != null) {
				onPingFailFunc();
			}
			return;
		}
		ping = new Ping ("8.8.8.8");
		pingStartTime = Time.time;
	}

	public void onNoInternet() {
		MenuManager.instance.errorMenu.showMenu(ErrorMsgType.ConnectionTimeout, null);
	}
	private void fbInit() {
		CancelInvoke ("onFBInitTimeout");
		if (isInitingFb) {
			isInitingFb = false;
			fbState = FacebookState.Initialized;
			if (FB.IsLoggedIn) {
				OnFBLoginSuccess ();
			}
			currentScene.onSceneReady ();
		}
	}

	void onFBInitTimeout() {
		isInitingFb = false;
		Debug.Log ("FB INIT TIMEOUT");
		fbState = FacebookState.NotInitialized;
		currentScene.onSceneReady ();
	}

	private void onHideUnity(bool isGameShown) {
		if(!isGameShown) { //Pause the game - we will need to hide
			Time.timeScale = 0;
		} else { //resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	public void loginToFacebook(OnFacebookLoginSuccess onFacebookLoginSuccessFunc) {
		this.onFacebookLoginSuccessFunc = onFacebookLoginSuccessFunc;
		Resources.UnloadUnusedAssets ();
		isInitingFb = true;
		if (FB.IsInitialized) {
			fbLoginInit ();
		} else {
			Invoke ("onFBLoginInitTimeout", FB_INIT_TIMEOUT_TIME);
			FB.Init (fbLoginInit, onHideUnity);
		}
	}

	void onFBLoginInitTimeout() {
		isInitingFb = false;
		onHideUnity (true);
		MenuManager.instance.blockerHideAll(false, true);
		onNoInternet ();
		Debug.Log ("fb init failed");
	}

	private void fbLoginInit() {
		CancelInvoke ("onFBLoginInitTimeout");
		if (isInitingFb) {
			isInitingFb = false;
			isLoggingInFb = true;
			Invoke ("onFBLoginTimeout", FB_INIT_TIMEOUT_TIME);
			Debug.Log ("sushi calling login: " + FB.IsInitialized);
			FB.Login ("email, user_friends", FBLoginCB);
		}
	}

	void onFBLoginTimeout() {
		isLoggingInFb = false;
		onHideUnity (true);
		MenuManager.instance.blockerHideAll(false, true);
		onNoInternet ();
	}

	public void FBLoginCB(FBResult result) {
		CancelInvoke ("onFBLoginTimeout");
		if (isLoggingInFb) {
			isLoggingInFb = false;
			if (result.Error != null) {
				MenuManager.instance.blockerHideAll(false, true);
				MenuManager.instance.errorMenu.showMenu(ErrorMsgType.FacebookError, result.Error);
				Debug.Log ("error");
				return;
			} else if (!FB.IsLoggedIn) {
				MenuManager.instance.blockerHideAll(false, true);
				MenuManager.instance.errorMenu.showMenu(ErrorMsgType.ConnectionTimeout, null);
				Debug.Log ("not logged in");
				return;
			}
			OnFBLoginSuccess ();
		}
	}

	public void OnFBLoginSuccess() {
		if (fbState != FacebookState.LoadedFbData) {
			RetrieveFBDataAndFriends ();
		}
	}

	public void RetrieveFBDataAndFriends() {
		Debug.Log ("retrieve fb data and friends");

		isCallingFbApi = true;
		Invoke ("onFBApiTimeout", FB_API_TIMEOUT_TIME);
		FB.API("/me?fields=id,name,gender,email,picture,token_for_business,friends%7Binstalled,name,id,picture%7D,invitable_friends", HttpMethod.GET, RetrieveFBDataAndFriendsCB, null);		
	}

	void onFBApiTimeout() {
		isCallingFbApi = false;
		if (onFacebookLoginSuccessFunc != null) {
			MenuManager.instance.blockerHideAll(false, true);
			onNoInternet ();
		}
		Debug.Log ("fb api failed");
	}

	private void RetrieveFBDataAndFriendsCB(FBResult result) {
		CancelInvoke ("onFBApiTimeout");
		if (isCallingFbApi) {
			isCallingFbApi = false;
			if (result.Error != null) {
				MenuManager.instance.blockerHideAll (false, true);
				MenuManager.instance.errorMenu.showMenu (ErrorMsgType.FacebookError, result.Error);
				return;
			}

			JSONNode n = JSON.Parse (result.Text);

			// player data
			me.portal = "facebook";
			me.portalId = (string)n ["id"];
			me.portalName = (string)n ["name"];
			me.portalGender = (string)n ["gender"];
			me.portalEmail = (string)n ["email"];
			me.portalToken = (string)n ["token_for_business"];
			me.portalPictureURL = (string)n ["picture"] ["data"] ["url"];
			if (me.rankingPortalId == TEMP_RANKING_PORTAL_ID) {
				me.setRankingPortalId (me.portalId);
				me.deleteRankingData (TEMP_RANKING_PORTAL_ID);
				me.updateRankingData (me.rankingPortalId, me.rankingScore);
				me.sortRanking ();
				mainScene.rankingMenu.init();
			}

			// data on invitable friends
			if (n ["invitable_friends"] != null) {
				JSONArray dataArray = n ["invitable_friends"] ["data"].AsArray;
				int numberOfInvitableFriends = dataArray.Count;
				for (int i = 0; i < numberOfInvitableFriends; i++) {
					JSONNode invitableFriend = dataArray [i];
					FBFriend friend = new FBFriend (invitableFriend);
					if (!invitableFriends.ContainsKey (friend.id)) {
						invitableFriends.Add (friend.id, friend);
					}
				}
			}

			// data on friends who installed the game
			if (n ["friends"] != null) {
				JSONArray dataArray = n ["friends"] ["data"].AsArray;
				int numberOfFriends = dataArray.Count;
				for (int i = 0; i < numberOfFriends; i++) {
					JSONNode installedFriend = dataArray [i];
					FBFriend friend = new FBFriend (installedFriend);
					if (!installedFriends.ContainsKey (friend.id)) {
						installedFriends.Add (friend.id, friend);
					}
				}
			}

			fbState = FacebookState.LoadedFbData;

			if (onFacebookLoginSuccessFunc != null) {
                onFacebookLoginSuccessFunc();
			} else {
				MenuManager.instance.blockerHideAll(false, true);
			}
			if (onRetrieveFBFriendsFunc != null) {
				onRetrieveFBFriendsFunc ();
			}
            if(onFacebookLoginSuccessFunc != new OnFacebookLoginSuccess(mainScene.rankingMenu.doConnectClick)) {
			    RankingManager.instance.initRanking (installedFriends, null);
            }
			retrieveMessages();
		}
	}

	public void retrieveFBFriendsCB() {
		if(!MenuManager.instance.friendsMenu.hasInitFriends) {
			MenuManager.instance.friendsMenu.initWithData(GameState.instance.invitableFriends);
		}
	}

	//ads
	public void requestInterstitialAd() {
		bool isNewInterstitial = false;
		if(interstitial == null) {
			isNewInterstitial = true;
		} else if(interstitial != null && !interstitial.IsLoaded()) {
			interstitial.Destroy();
			interstitial = null;
			isNewInterstitial = true;
		}

		if(isNewInterstitial) {
			string adUnitId = string.Empty;
	        #if UNITY_ANDROID
	        adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	        #elif UNITY_IPHONE
			#else
	        adUnitId = "unexpected platform";
	        #endif
			interstitial = new InterstitialAd(adUnitId);
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd(request);
		}
	}

	public void ShowInterstitialAd() {
		if(interstitial != null) {
			if(interstitial.IsLoaded()){
				interstitial.Show();
			}
		}
	}

	public void removeInterstitialAd() {
		if(interstitial != null) {
			interstitial.Destroy();
		}
	}

	public void requestAndShowBannerAd() {
		if(!isBannerAdLoaded) {
        	AdRequest request = new AdRequest.Builder().Build();
        	bannerView.LoadAd(request);
		} else {
			if(onBannerAdLoadedFunc != null) {
				onBannerAdLoadedFunc();
			}
		}
	}

	public void showBannerAd(bool isShow) {
        if(bannerView != null) {
			if(isShow) {
        		bannerView.Show();
			} else {
				bannerView.Hide();
			}
		}
	}

	public void onBannerLoaded(object sender, EventArgs args) {
        isBannerAdLoaded = true;
		Debug.Log("banner is LOADED");
		if(onBannerAdLoadedFunc != null) {
			onBannerAdLoadedFunc();
		}
	}

	/// <summary>
	/// Eligibles to show ad.
	/// </summary>
	/// <returns><c>true</c>, if to show ad was eligibled, <c>false</c> otherwise.</returns>
	public bool eligibleToShowAd() {
		if(!instance.me.hasRemovedAds) {
			if(instance.me.playCount >= PLAY_COUNT_BEFORE_SHOW_AD) {
				//the game is not on the Calbevia profile screen, ranking screen, and in-app purchase store screen.
				if(!Calbevia.Instance.isOpen) {
					return true;
				}
			}
		}
		return false;
	}

    public bool eligibleToShowRemoveAdsMenu() {
        if(!instance.me.hasRemovedAds) {
            if(instance.me.playCount > PLAY_COUNT_BEFORE_SHOW_REMOVE_AD_MENU) {
                //the game is not on the Calbevia profile screen, ranking screen, and in-app purchase store screen.
                if(!Calbevia.Instance.isOpen) {
                    return true;
                }
            }
        }
        return false;
    }
	
	//inbox
	public void retrieveMessages() {
		WWWForm form = new WWWForm ();
		form.AddField ("receiver_fbid", me.portalId);
		if(me.calbeviaAccessToken != null && me.calbeviaAccessToken != string.Empty) {
			form.AddField ("receiver_gb_token", me.calbeviaAccessToken);
		}
		NetworkManager.callServerPost ("inbox/get", form, retrieveMessagesCB, MenuManager.instance.messageMenu.onRetrieveMessageError);
	}

	private void retrieveMessagesCB(string res) {
		JSONNode n = JSON.Parse(res);
		string error = NetworkManager.checkError(n);
		if(error == null) {
			Dictionary<int, MessageData> messageDatas = new Dictionary<int, MessageData> ();
			JSONArray messages = n.AsArray;
			var messageCount = messages.Count;
			for (int i = 0; i < messageCount; i++) {
				// data validation 
				JSONNode message = messages[i];
				MessageDataType messageEnum = (MessageDataType)message["MessageType"].AsInt;
				int messageData = message["Data"].AsInt;
				string senderId = (string)message["SenderFbid"];
				if(
					(installedFriends.ContainsKey(senderId) 
					&& (messageEnum == MessageDataType.ENERGY_ACCEPT || messageEnum == MessageDataType.ENERGY_REQUEST))
					|| (senderId.Equals(CALBEVIA_ADMIN_ID) 
					&& (messageEnum == MessageDataType.GIVE_DIAMONDS
					|| messageEnum == MessageDataType.GIVE_COINS
					|| messageEnum == MessageDataType.RANKING_FIRST_PRIZE_DIAMOND
					|| messageEnum == MessageDataType.RANKING_SECOND_PRIZE_DIAMOND
					|| messageEnum == MessageDataType.RANKING_THIRD_PRIZE_DIAMOND
					|| messageEnum == MessageDataType.RANKING_FIRST_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_SECOND_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_THIRD_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_FOURTH_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_FIFTH_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_SIXTH_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_SEVENTH_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_EIGHTH_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_NINTH_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_TENTH_PRIZE_COIN
					|| messageEnum == MessageDataType.RANKING_FIRST_PRIZE_ABILITY
					|| messageEnum == MessageDataType.RANKING_SECOND_PRIZE_ABILITY
					|| messageEnum == MessageDataType.RANKING_THIRD_PRIZE_ABILITY
					|| messageEnum == MessageDataType.RANKING_FOURTH_PRIZE_ABILITY
					|| messageEnum == MessageDataType.RANKING_FIFTH_PRIZE_ABILITY
					|| messageEnum == MessageDataType.RANKING_SIXTH_PRIZE_ABILITY
					|| messageEnum == MessageDataType.RANKING_SEVENTH_PRIZE_ABILITY
					|| messageEnum == MessageDataType.RANKING_EIGHTH_PRIZE_ABILITY
					|| messageEnum == MessageDataType.RANKING_NINTH_PRIZE_ABILITY
					|| messageEnum == MessageDataType.RANKING_TENTH_PRIZE_ABILITY
					))) {

					messageDatas.Add (message["MessageId"].AsInt,
					                  new MessageData (senderId,
					                                   messageEnum,
					                                   messageData
					                                   ));
				}
			}

			me.messageDatas = messageDatas;
			MenuManager.instance.messageMenu.initWithData (me.messageDatas);
		} else {
			MenuManager.instance.errorMenu.showMenu (ErrorMsgType.ServerError, error);
		}
	}

	//images
	public void getTexture(RawImage image, string url, bool isLocal) {
		if(textures.ContainsKey(url)) {
			image.texture = textures[url];
		} else if (isLocal) {
			var texture = Instantiate (Resources.Load(url, typeof(Texture2D))) as Texture2D;
			textures.Add (url, texture);
			image.texture = textures[url];
		} else {
			StartCoroutine (doGetTexture(image, url));
		}
	}

	IEnumerator doGetTexture(RawImage image, string url) {
		if(textures.ContainsKey(url)) {
			if(image != null) {
				image.texture = textures[url];
			}
			yield break;
		}
		var www = new WWW(url);
		yield return www;
		if(www.size > 0 && image != null && image.texture != null) {
			Texture2D texture = new Texture2D(image.texture.width, image.texture.height, TextureFormat.ETC_RGB4, false);
			www.LoadImageIntoTexture(texture);
			if(!textures.ContainsKey(url)) {
				textures.Add(url, texture);
			}
			if(image != null) {
				image.texture = textures[url];
			}
		}
		DestroyImmediate(www.texture);
		www.Dispose();
		www = null;
	}

	//google play
	void onGooglePlayConnectionResultReceived(GooglePlayConnectionResult result) {
		if(result.IsSuccess && initialConnectToGooglePlay) {
			me.setHasLoginToGoogle(true);
			GooglePlayManager.instance.ShowAchievementsUI ();
			for (int i = 0, achievementCount = AchievementCollection.googleAchievements.Count; i < achievementCount; i++) {
				AchievementConfigId achievementId = AchievementCollection.googleAchievements[i];
				if (instance.me.hasAchievement(achievementId) && !instance.me.getAchievementStatus(achievementId)) {
					GooglePlayManager.instance.UnlockAchievementById(AchievementCollection.achievementConfigs[achievementId].achievementKey);
				}
			}
			initialConnectToGooglePlay = false;
		}
		MenuManager.instance.blockerHideAll(false, true);
	}

	void onGooglePlayAchievementUpdated(GP_AchievementResult result) {
		string response = result.response.ToString ();
		string achievementId = result.achievementId;
		if (response == "STATUS_OK") {
			for (int i = 0, achievementCount = AchievementCollection.googleAchievements.Count; i < achievementCount; i++) {
				AchievementConfigId achievementEnum = AchievementCollection.googleAchievements [i];
				if (AchievementCollection.achievementConfigs [achievementEnum].achievementKey == achievementId) {
					me.setAchievement (achievementEnum, true);
					instance.saveDataToServer (0, true);
					break;
				}
			}
		}
	}

	//sushi server
	public void doLoginToSushi() {
		WWWForm form = new WWWForm ();
		form.AddField ("save_id", me.serverSaveId);
		form.AddField ("token", me.calbeviaAccessToken);
		form.AddField ("return_save_as_json", 1);
		NetworkManager.callServerPost ("player/login", form, onSushiLogin, null);
	}

	void onSushiLogin(string res) {
		JSONNode n = JSON.Parse(res);
		string error = NetworkManager.checkError(n);
		if(error == null) {
			onSushiLoginSuccess(n["Data"], (string)n["SaveId"]);
            #if UNITY_WEBGL
            VersionInfo.Init();
            #endif
		} else {
		}
	}

	//Show save logic
	void onSushiLoginSuccess(JSONNode data, string lastSaveId) {
		if((string)data != "null" && data != null) {
			if (me.playCount < 0) {
				SaveManager.loadDataFromJson(localSaveId, data);
				me.loadLocalData();
				TutorialManager.instance.disableTutorial();
                AudioManager.Instance.SetBgmVolume(me.bgmVolume);
				AudioManager.Instance.SetSfxVolume(me.effectsVolume);
				MenuManager.instance.settingsMenu.init();
				MenuManager.instance.gachaMenu.init();
                updateLocale();
				saveDataToServer(1, true);
				if(onLoadServerDataFunc != null) {
					onLoadServerDataFunc();
				}
			} else {
				tempServerData = data;
				if (instance.me.serverSaveId != lastSaveId) {
					if(!askedToOverwriteData && instance.currentScene.sceneName != GameScene.SCENE_NAME) {
						askedToOverwriteData = true;
						MenuManager.instance.saveDataMenu.showMenu(data);
					}
				} else {
					saveDataToServer(1, true);
				}
			}
		} else {
			saveDataToServer(0, true);
		}
		if(onSushiLoginSuccessCBFunc != null) {
			onSushiLoginSuccessCBFunc();
		}
	}

	//calbevia
	public void onCalbeviaLogin() {
		Calbevia.Instance.RetrieveServerData(null);
	}

	public void onCalbeviaInitialRetrieveServerData() {
		isInitializingCalbevia = false;
		Calbevia.Instance.OnRetrieveServerData = onCalbeviaRetrieveServerData;
		currentScene.onSceneReady();
	}

	public void onCalbeviaRetrieveServerData() {
		Calbevia.Instance.Open();
		me.setCalbeviaAccessToken(Calbevia.Instance.token);
		if (!me.hasAchievement(AchievementConfigId.OpenForBusiness)) {
			me.setAchievement (AchievementConfigId.OpenForBusiness, false);
			saveDataToServer (0, true);
		}
		if (!me.hasAchievement (AchievementConfigId.GoogleCalbeviaSupporter)) {
			me.setAchievement (AchievementConfigId.GoogleCalbeviaSupporter, false);
			if (me.hasLoginToGoogle && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				AchievementConfig achievementConfig = AchievementCollection.achievementConfigs[AchievementConfigId.GoogleCalbeviaSupporter];
				GooglePlayManager.instance.UnlockAchievementById (achievementConfig.achievementKey);
			}
			saveDataToServer (0, true);
		}
		doLoginToSushi ();
	}

	private void onCalbeviaClose() {
		MenuManager.instance.blockerHideAll(false, true);
	}

	private void onClaimCalbeviaAchievement(int rewardId) {
		for (int i = 0, achievementCount = AchievementCollection.calbeviaAchievements.Count; i < achievementCount; i++) {
			AchievementConfigId achievementEnum = AchievementCollection.calbeviaAchievements[i];
			AchievementConfig achievementConfig = AchievementCollection.achievementConfigs[achievementEnum];
			if (achievementConfig.achievementId == rewardId) {
                me.setAchievement (achievementEnum, true);
				if (achievementConfig.diamondAmount > 0) {
					me.setDiamond (instance.me.diamond + achievementConfig.diamondAmount);
					askedToOverwriteData = false;
					saveDataToServer (1, true);
				} else {
					saveDataToServer (0, true);
				}
				break;
			}
		}
	}
	
	private void onCalbeviaPurchaseItem(int receiveAmt, string receiveUnit) {
		switch(receiveUnit) {
		case "diamonds":
			me.setDiamond(me.diamond + receiveAmt);
			askedToOverwriteData = false;
			saveDataToServer(1, true);
			break;
		}
	}

	private void onCalbeviaClaimPromoCode(int receiveAmt, string receiveUnit) {
		switch(receiveUnit) {
		case "diamonds":
			me.setDiamond(me.diamond + receiveAmt);
			askedToOverwriteData = false;
			saveDataToServer(1, true);
			break;
		}
	}

	public void onCalbeviaUserNotFound() {
		me.setCalbeviaAccessToken(null);
		MenuManager.instance.errorMenu.showMenu (ErrorMsgType.CalbeviaUserNotFound, null);
	}

	//sushi
	public void retrieveDataFromServer(NetworkErrorRes onRetrieveDataErrorRes) {
		if (instance.me.calbeviaAccessToken != null && instance.me.calbeviaAccessToken != string.Empty) {
			if (!instance.me.hasDataToSave) {
				instance.me.setHasDataToSave (true);
			}
			checkInternetConnection (null, doRetrieveDataFromServer, onRetrieveDataErrorRes, onNoInternet);
		}

	}

	void doRetrieveDataFromServer (System.Object onRetrieveDataErrorRes) {
		WWWForm form = new WWWForm ();
		form.AddField ("save_id", instance.me.serverSaveId);
		form.AddField ("token", instance.me.calbeviaAccessToken);
		form.AddField ("return_save_as_json", 1);
		NetworkManager.callServerPost ("player/login", form, onRetrieveData, (NetworkErrorRes)onRetrieveDataErrorRes);
	}
	
	void onRetrieveData(string res) {
		JSONNode n = JSON.Parse(res);
		string error = NetworkManager.checkError(n);
		if(error == null) {
			tempServerData = n["Data"];
			MenuManager.instance.saveDataMenu.showMenu(tempServerData);
			Debug.Log ("on retrieve data");
		} else if(error == "Calbevia user not found") {
			onCalbeviaUserNotFound();
		} else {
			MenuManager.instance.errorMenu.showMenu (ErrorMsgType.ServerError, error);
		}
	}
	
	public void onRetrieveDataError() {
		MenuManager.instance.errorMenu.showMenu(ErrorMsgType.ConnectionTimeout, string.Empty);
	}

	public void saveDataToServer(int isOverwrite, bool isAutoSave) {
		#if !UNITY_WEBGL
		ObscuredPrefs.Save ();
		#endif
		if (instance.me.calbeviaAccessToken != null 
		    && instance.me.calbeviaAccessToken != string.Empty
		    && Calbevia.Instance.loadServerDataStatus == GnLoadDataStatus.Loaded) {
			me.updateLastSaveTimestamp();
			if (!instance.me.hasDataToSave) {
				instance.me.setHasDataToSave (true);
			}
			this.isAutoSave = isAutoSave;
			checkInternetConnection (null, doSaveDataToServer, isOverwrite, null);
		} 
	}

	void doSaveDataToServer (System.Object isOverwrite) {
		WWWForm form = new WWWForm ();
		form.AddField ("save_id", instance.me.serverSaveId);
		form.AddField ("token", instance.me.calbeviaAccessToken);
		form.AddField ("data", SaveManager.convertDataToJson(localSaveId));
		form.AddField ("overwrite", (int)isOverwrite);
		form.AddField ("version", CURRENT_VERSION_INT);
		form.AddField ("skip_version_check", 1);
		form.AddField ("return_save_as_json", 1);

		NetworkManager.callServerPost ("player/savedata", form, saveDataCB, saveDataError);
	}

	void saveDataCB(string res) {
		JSONNode n = JSON.Parse(res);
		string error = NetworkManager.checkError(n);
		me.setHasDataToSave (false);
		if(error == null) {
			int saved = n["Saved"].AsInt;
			if (saved == 0) {
				tempServerData = n["Data"];
				if (!isAutoSave || (isAutoSave && !askedToOverwriteData) ) {
					if (instance.currentScene.sceneName != GameScene.SCENE_NAME) {
						if (isAutoSave) {
							askedToOverwriteData = true;
						}
						MenuManager.instance.saveDataMenu.showMenu (tempServerData);
					}
				}
			} 
		} else if(error == "Calbevia user not found") {
			if(!isAutoSave) {
				onCalbeviaUserNotFound();
			} else {
				instance.me.setCalbeviaAccessToken(null);
			}
		} else {
			MenuManager.instance.errorMenu.showMenu (ErrorMsgType.ServerError, error);
		}
	}

	void saveDataError() {
	}

	public void showVideoAdForEnergy() {
		VideoAdManager.Instance.PlayVideoAd(string.Empty, null, finishShowVideoAdForEnergy);
	}
	
	void finishShowVideoAdForEnergy() {
		MenuManager.instance.videoRewardMenu.showMenu(VideoRewardType.OneEnergyPowerup, -1);
	}

	public void initGameExitBannerData(){
		string appId = "104";
		string platform = Application.platform.ToString().ToLower();
		retrievingGameExitBannerData = true;
		NetworkManager.callHttpGet("https://graph.games-portal.example/exit_banner/" + appId+ "/" + platform, initGameExitBannerDataCB, InitGameExitBannerDataError);
	}
	
	void initGameExitBannerDataCB(string res) {
		retrievingGameExitBannerData = false;
		retrievedGameExitBannerData = true;
		JSONNode n = JSON.Parse(res);
		string error = NetworkManager.checkError(n);
		if(error == null) {
			string gameExitBannerLink = (string)n["Link"];
			string gameExitBannerAttachment = (string)n["Attachment"];
			if(gameExitBannerLink != null && gameExitBannerAttachment != null) {
				MenuManager.instance.promoConfirmExitMenu.gameExitBannerLink = gameExitBannerLink;
				MenuManager.instance.promoConfirmExitMenu.gameExitBannerAttachment = gameExitBannerAttachment;
				getTexture(MenuManager.instance.promoConfirmExitMenu.texture, gameExitBannerAttachment, false);
			}
		}
	}

	void InitGameExitBannerDataError() {
		retrievingGameExitBannerData = false;
		retrievedGameExitBannerData = true;
	}

    public void updateLocale () {
        startSplashScene.updateLocale();
        mainScene.updateLocale();
        gameScene.updateLocale();
        MenuManager.instance.updateLocale();
        LocalizationManager.instance.init();
        
        Calbevia.Instance.UpdateLocale(LocaleCollection.localeConfigs[instance.me.localeConfigId].gnLanguageId);

        #if UNITY_WEBGL
        if (VersionInfo.CalbeviaScript != null) {
            VersionInfoManager.Unload();
            VersionInfoManager.Init();
        }
        #endif
    }
}
