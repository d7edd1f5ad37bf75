/*
 * Runs a game's portal overlay as one persistent Unity component. It picks the portrait or
 * landscape panels, sends requests to a web API with a stored token, and loads the catalogue and
 * the user's state before the main panel can show. Server data arrives through UniRx observables
 * that wrap WWW requests with a timeout, retries and gzip decoding. Each response is checked with
 * HasError before it changes shared state. The user object, the achievement maps, the pending
 * reward queue and the coin countdown are shared by the loading, claiming, video and message-panel
 * flows. Init must run before Open, and RetrieveServerData must finish before rewards, counts or
 * the countdown do anything.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UniRx;
using Ionic.Zlib;
using System.IO;
using System.Text;

/// <summary>
/// Reached through the static Instance property. Host code sets the public delegate fields to hear
/// when the overlay closes, data is loaded, a reward is claimed or the notification count changes.
/// </summary>
public class Calbevia : MonoBehaviour
{
    /// <summary>
    /// CreatePost and CreateGet append endpoint paths such as "me/achievement" to ApiBaseUrl.
    /// </summary>
    public const string ApiBaseUrl = "https://api.gameportal.example/";
    public const string AssetBaseUrl = "https://res.gameportal.example/";
    public const string RedeemAssetUrl = "https://res.gameportal.example/redeem/";
    public const string GameAssetUrl = "https://asset.gameportal.example/assets/img/uploads/";
    public const string OfferAssetUrl = "https://res.gameportal.example/offers/";
    public const double GCOINS_REWARD_INTERVAL = 79200;
    public const string PREMIUM_CURRENCY_LOCALE_KEY = "PREMIUM_CURRENCY";
    public GameObject calbeviaCanvas;

    public PnlMain pnlMainPortrait;
    public PnlLogin pnlLoginPortrait;

    public PnlMain pnlMainLandscape;
    public PnlLogin pnlLoginLandscape;

    public Sprite iconGcoin;
    public Sprite iconGcash;
    public Texture textureGcoin;
    public Texture textureGcash;
    public Texture blankTexture;

    /// <summary>
    /// Init overwrites both fields with the portrait or landscape pair, so a value set in the
    /// inspector does not last past Init.
    /// </summary>
    public PnlMain pnlMain;   
    public PnlLogin pnlLogin;
    public PnlMessage pnlMessage;
    public PnlLoading pnlLoading;

    public OnCalbeviaClose OnCloseFunc;
    public OnCalbeviaLogin OnLoginFunc;
    public OnCalbeviaRetrieveData OnRetrieveServerData;
    public OnCalbeviaClaimReward OnClaimRewardFunc;
    public OnCalbeviaPurchase OnPurchaseFunc;
    public OnCalbeviaClaimPromoCode OnClaimPromoCodeFunc;
    public OnCalbeviaFBLogin OnCalbeviaFBLoginFunc;
    public OnUserNotFoundError OnUserNotFoundErrorFunc;
    public OnCalbeviaNotifyCountUpdate OnNotifyCountUpdateFunc;
    /// <summary>
    /// Replaced on every RetrieveServerData call and read by SetupData and SetupDataError, so only
    /// the latest caller's handler runs.
    /// </summary>
    OnCalbeviaRetrieveDataError OnRetrieveServerDataError;

    static private Calbevia _instance;

    private GnDisplayMode displayMode;
    /// <summary>
    /// Guards Init so it runs once. Until it is set, updateFreeGcoinsCount returns early and
    /// SetRedeemableReward skips the badge refresh.
    /// </summary>
    private bool isInitialized = false;
    private bool isPreloadImages = false;

    [HideInInspector]
    public bool isOpen = false;
    [HideInInspector]
    public bool isLoginThisSession = false;
    [HideInInspector]
    public GnLoadDataStatus loadServerDataStatus = GnLoadDataStatus.NotLoaded;

    //Basic Data
    public GnGame thisGame;
    /// <summary>
    /// Keyed by game id so SetupData can attach platforms, locales, achievements and purchases to
    /// their game. gameList keeps the server's order.
    /// </summary>
    public Dictionary<int, GnGame> games = new Dictionary<int, GnGame>();
    public List<GnGame> gameList = new List<GnGame>();
    public List<GnOffer> offerList = new List<GnOffer>();
    /// <summary>
    /// Keyed by level. GiveUserReward reads the entry for the user's current level as the XP
    /// threshold for levelling up.
    /// </summary>
    public Dictionary<int, GnXp> xpTable = new Dictionary<int, GnXp>();
    /// <summary>
    /// Cache of downloaded textures keyed by URL, filled by DoGetTexture. No code here removes
    /// entries.
    /// </summary>
    private Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Seconds left until the next coin reward. HandleUserRewardJson sets it from server times, and
    /// the timer from initGcoinRewardTimer decrements it once a second.
    /// </summary>
    private double timeToNextGcoinReward = 0;
    /// <summary>
    /// Set when the countdown runs out and cleared when a reward response arrives. Open and
    /// CloseMessagePanel check it before posting a collection.
    /// </summary>
    private bool canCollectDailyReward = false;
    /// <summary>
    /// Key from the before-watch response, sent back with the after-watch request.
    /// </summary>
    private string currentVideoKey;
    [HideInInspector]
    public int notifyCount = 0;

    //Login Needed Data
    [HideInInspector]
    public string token;
    [HideInInspector]
    public string facebookToken;
    [HideInInspector]
    public string facebookEmail;
    [HideInInspector]
    public string facebookName;
    [HideInInspector]
    public string facebookGender;
    
    //Post Login Data
    public GnUser user;
    /// <summary>
    /// userAchsMap holds claimed achievements by achievement id, and claimableUserAchs holds ids
    /// that can be claimed. The free-coin badge counts the claimable keys missing from userAchsMap.
    /// </summary>
    public Dictionary<int, GnUserAchievement> userAchsMap = new Dictionary<int, GnUserAchievement>();
    public List<GnUserAchievement> userAchs = new List<GnUserAchievement>();
    public Dictionary<int, bool> claimableUserAchs = new Dictionary<int, bool>();
    public List<GnUserGame> userGames = new List<GnUserGame>();
    /// <summary>
    /// Queue of reward events waiting to be shown. HandleUserRewardJson appends to it,
    /// GiveUserReward credits and merges entries, and DisplayUserReward shows and removes the front
    /// entry.
    /// </summary>
    public List<GnUserReward> userRewards = new List<GnUserReward>();

    /// <summary>
    /// SetupData stores the fetched game whose id equals this value in thisGame.
    /// </summary>
    public int gameId;
    [HideInInspector]
    public string platform;
    [HideInInspector]
    public string gameVersion;
    /// <summary>
    /// Names of the premium currency per language, registered under PREMIUM_CURRENCY_LOCALE_KEY
    /// during Init.
    /// </summary>
    public string enPremiumCurrency;
    public string jpPremiumCurrency;
    public string zhTwPremiumCurrency;
    public string zhCnPremiumCurrency;
    public string esPremiumCurrency;
    public string idPremiumCurrency;
    public string koPremiumCurrency;

    public string signupPremiumCurrencyReward;

    /// <summary>
    /// Asks the server for gzip bodies; decodeResponse inflates them when the response says gzip.
    /// </summary>
    Dictionary<string, string> requestHeader = new Dictionary<string, string>
    {
        { "Accept-Encoding", "gzip" },
    };

    public static Color RED_COLOR = new Color32(255, 0, 0, 255);
    public static Color BLACK_COLOR = new Color32(60, 67, 67, 255);

    /// <summary>
    /// Shared by every ConvertToHMS call, which clears it first, so each result must be taken
    /// before the next call.
    /// </summary>
    private static StringBuilder stringBuilder = new StringBuilder();

    /// <summary>
    /// Both stay -1 until SetupData reads the server's video constants; PlayVideoAd and
    /// updateFreeGcoinsCount compare watchedToday with videoDailyLimit.
    /// </summary>
    public static int videoGcoinReward = -1;
    public static int videoDailyLimit = -1;

    /// <summary>
    /// The first instance is kept across scene loads, and the GameObject of any later copy is
    /// destroyed. All panels start hidden so nothing shows until Open.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
            Destroy(this.gameObject);
        
        pnlMainPortrait.gameObject.SetActive(false);
        pnlLoginPortrait.gameObject.SetActive(false);
        pnlMainLandscape.gameObject.SetActive(false);
        pnlLoginLandscape.gameObject.SetActive(false);
        pnlMessage.gameObject.SetActive(false);

        pnlLoading.ShowPanel(false);
    }

    public static Calbevia Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Runs once. It sizes the canvas for the chosen orientation, binds pnlMain and pnlLogin to
    /// that orientation's pair, registers the currency names and starts the video ad manager.
    /// </summary>
    public void Init(GnDisplayMode displayMode, string gameVersion)
    {
        if (!isInitialized)
        {
            this.gameVersion = gameVersion;
            // RuntimePlatform name in lower case, for example Android gives "android".
            platform = Application.platform.ToString().ToLower();

            CanvasScaler canvasScaler = calbeviaCanvas.GetComponent<CanvasScaler>();
            // Landscape uses a 1920x1080 reference matched on width (0); anything else uses
            // 1080x1920 matched on height (1).
            if (displayMode == GnDisplayMode.Landscape)
            {
                canvasScaler.referenceResolution = new Vector2(1920f, 1080f);
                canvasScaler.matchWidthOrHeight = 0f;

                pnlMain = pnlMainLandscape;
                pnlLogin = pnlLoginLandscape;
            }
            else
            {
                canvasScaler.referenceResolution = new Vector2(1080f, 1920f);
                canvasScaler.matchWidthOrHeight = 1f;

                pnlMain = pnlMainPortrait;
                pnlLogin = pnlLoginPortrait;
            }
            pnlLogin.txtError.text = string.Empty;

            pnlMain.Init();
            pnlLogin.Init();
            
            GnLanguage.Init();
            GnLanguage.Set(GnLanguageId.EN, PREMIUM_CURRENCY_LOCALE_KEY, enPremiumCurrency);
            GnLanguage.Set(GnLanguageId.JA, PREMIUM_CURRENCY_LOCALE_KEY, jpPremiumCurrency);
            GnLanguage.Set(GnLanguageId.ZH_TW, PREMIUM_CURRENCY_LOCALE_KEY, zhTwPremiumCurrency);
            GnLanguage.Set(GnLanguageId.ZH_CN, PREMIUM_CURRENCY_LOCALE_KEY, zhCnPremiumCurrency);
            GnLanguage.Set(GnLanguageId.ES, PREMIUM_CURRENCY_LOCALE_KEY, esPremiumCurrency);
            GnLanguage.Set(GnLanguageId.ID, PREMIUM_CURRENCY_LOCALE_KEY, idPremiumCurrency);
            GnLanguage.Set(GnLanguageId.KO, PREMIUM_CURRENCY_LOCALE_KEY, koPremiumCurrency);

            VideoAdManager.Instance.Init();
            // Each time an ad becomes available, the free-coin badge and notification count are
            // recomputed.
            VideoAdManager.Instance.OnVungleCachedAdAvailableFunc += updateFreeGcoinsCount;
            
            isInitialized = true;
        }
    }

    /// <summary>
    /// Shows the login panel without a token. With a token, it shows the main panel at once if data
    /// is loaded, or fetches data first behind the loading panel.
    /// </summary>
    public void Open()
    {
        isOpen = true;

        //Loading data before show
        if (token == null || token == string.Empty)
        {
            pnlLogin.DisplayLogin();
        }
        else
        {
            if (!isPreloadImages)
            {
                isPreloadImages = true;
            }

            pnlLogin.gameObject.SetActive(false);
            // The first pending reward message comes before the daily collection. Collection runs
            // only if no message is showing; otherwise CloseMessagePanel starts it after the queue
            // empties.
            if (loadServerDataStatus == GnLoadDataStatus.Loaded)
            {
                initMainUI();
                pnlMain.gameObject.SetActive(true);
                pnlMain.DisplayShop();
                DisplayUserReward();
                if (canCollectDailyReward && !pnlMessage.gameObject.activeSelf)
                {
                    collectDailyReward();
                }
            }
            else
            {
                pnlLoading.ShowPanel(true);
                // A failed load reports through the timeout message, because that handler becomes
                // OnRetrieveServerDataError.
                RetrieveServerData(pnlMessage.DisplayConnectionTimeoutErrorMessage);
            }
        }
    }

    /// <summary>
    /// Does nothing while the loading panel is visible. With a message open, it only dismisses the
    /// message, which may bring up the next reward, so a second Close is needed to hide the
    /// overlay.
    /// </summary>
    public void Close()
    {
        if (!pnlLoading.gameObject.activeSelf)
        {
            if (pnlMessage.gameObject.activeSelf)
            {
                CloseMessagePanel();
                return;
            }
            isOpen = false;

            if (token == null || token == string.Empty)
            {
                pnlLogin.btnFacebook.interactable = true;
                pnlLogin.inputEmail.text = string.Empty;
                pnlLogin.inputPassword.text = string.Empty;
                pnlLogin.inputPasswordConfirm.text = string.Empty;
            }

            pnlMain.gameObject.SetActive(false);
            pnlLogin.gameObject.SetActive(false);

            // The host callback runs only when the overlay actually closes, not when a message was
            // dismissed.
            if (OnCloseFunc != null)
            {
                OnCloseFunc();
            }
        }
    }

    private void initMainUI()
    {
        pnlMain.RefreshUserUI();
        pnlMain.DisplayGames();
    }

    /// <summary>
    /// Posts the token to claim the due coin reward. The loading panel is shown only when the
    /// overlay is open, because the countdown can fire this while the overlay is closed.
    /// </summary>
    private void collectDailyReward()
    {

        if (isOpen)
        {
            pnlLoading.ShowPanel(true);
        }

        WWWForm form = new WWWForm();
        form.AddField("token", token);

        // With isShowError set, a WWW error shows the timeout message inside CreatePost. Other
        // failures, such as the eight-second timeout, reach ErrorResponse, which does the same.
        CreatePost("me/user_reward", form, null, true).Subscribe(
                x =>
                {
                    claimUserRewardRes(x);
                },
                ex =>
                {
                    ErrorResponse(ex, "Error Collect Daily Reward", true);
                });
    }

    private void claimUserRewardRes(string res)
    {
        // Cleared whatever the outcome, so Open and CloseMessagePanel stop posting until the
        // countdown sets it again.
        canCollectDailyReward = false;
        pnlLoading.ShowPanel(false);
        string e = HasError(res);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
        }
        else
        {
            var jsonResCollectReward = JSON.Parse(res);
            e = HasError(res);
            if (e != null)
            {
                pnlMessage.DisplayErrorMessage(e);
            }
            else
            {
                // New reward events are appended and credited, the countdown is reset from the
                // server times, and the first queued event is shown.
                HandleUserRewardJson(jsonResCollectReward);
                pnlMain.RefreshUserUI();
                DisplayUserReward();
            }
        }
    }

    /// <summary>
    /// Sends the achievement key. The local id goes to the handler because the refusal response for
    /// a repeat claim carries no id.
    /// </summary>
    public void ClaimAchievementReward(GnAchievement achievement)
    {
        pnlLoading.ShowPanel(true);

        WWWForm form = new WWWForm();
        form.AddField("token", token);
        form.AddField("key", achievement.key);
        CreatePost("me/achievement/collect", form, null, true).Subscribe(
                x =>
                {
                    claimRewardRes(achievement.id, x);
                },
                ex =>
                {
                    ErrorResponse(ex, "Error Claim Achievement Reward", true);
                });
    }

    private void claimRewardRes(int achievementId, string res)
    {
        pnlLoading.gameObject.SetActive(false);
        var jsonRes = JSON.Parse(res);
        string e = HasError(res);
        if (e != null)
        {
            
            //If Has Achievement Reward Before
            if (e == "Cannot Redeem Twice")
            {
                pnlMessage.DisplayErrorMessage(GnLanguage.Get("REWARD_REDEEMED_PREVIOUSLY"));

                GnUserAchievement a = new GnUserAchievement();
                a.gameId = thisGame.id;
                a.achievementId = achievementId;

                userAchsMap[achievementId] = a;
                userAchs.Add(a);

                if (!claimableUserAchs.ContainsKey(achievementId))
                {
                    claimableUserAchs.Add(achievementId, true);
                }

                if (OnClaimRewardFunc != null)
                {
                    OnClaimRewardFunc(achievementId);
                }

                pnlMain.DisplayFreeGcoins();
            }
            else
            {
                pnlMessage.DisplayErrorMessage(e);
            }
        }
        else
        {
            // Each field keeps its default (0 or empty) when the response lacks it, so a reply
            // without "Achievement" records nothing and only refreshes the UI.
            JSONNode jsonResUserAchievement = null;
            if (jsonRes["Achievement"] != null)
            {
                jsonResUserAchievement = jsonRes["Achievement"];
            }
            if (jsonResUserAchievement != null)
            {
                long id = 0;
                if (jsonRes["Id"] != null)
                    id = jsonRes["Id"].AsLong;
                
                int resAchId = 0;
                if (jsonResUserAchievement["Id"] != null)
                    resAchId = jsonResUserAchievement["Id"].AsInt;

                string resType = string.Empty;
                if (jsonResUserAchievement["Type"] != null)
                    resType = (string)jsonResUserAchievement["Type"];

                int resQty = 0;
                if (jsonResUserAchievement["Qty"] != null)
                    resQty = jsonResUserAchievement["Qty"].AsInt;

                // GCOIN credits coins and shows them. GCASH raises both gained and remaining cash
                // with no message. DIAMOND only shows a message, leaving the user's totals
                // unchanged here.
                if (resType == "GCOIN")
                {
                    user.gcoin += resQty;
                    pnlMessage.DisplayReceiveGcoinMessage(resQty);
                }
                else if (resType == "GCASH")
                {
                    user.gcashGain += resQty;
                    user.gcashRemain += resQty;
                }
                else if (resType == "DIAMOND")
                {
                    pnlMessage.DisplayRedeemItemMessage(resQty, "ico_diamond_35.png");
                }

                GnUserAchievement a = new GnUserAchievement();
                a.id = id;
                a.gameId = thisGame.id;
                a.achievementId = resAchId;

                // Entering the id in userAchsMap is what removes it from the free-coin count in
                // updateFreeGcoinsCount.
                userAchsMap[resAchId] = a;
                userAchs.Add(a);

                if (!claimableUserAchs.ContainsKey(resAchId))
                {
                    claimableUserAchs.Add(resAchId, true);
                }

                if (OnClaimRewardFunc != null)
                {
                    OnClaimRewardFunc(resAchId);
                }
            }
            
            pnlMain.RefreshUserUI();
            pnlMain.DisplayFreeGcoins();
        }
        // Runs on every path, errors included, so the badge and notification count match the maps.
        updateFreeGcoinsCount();
    }

    /// <summary>
    /// Plays an ad only when either ad source is ready and the user is under the daily limit, the
    /// same test updateFreeGcoinsCount uses. BeforeWatchVideo fetches the key that AfterWatchVideo
    /// sends back.
    /// </summary>
    public void PlayVideoAd()
    {
        if ((VideoAdManager.Instance.IsUnityAdAvailable() || VideoAdManager.Instance.IsVungleAdAvailable()) && user.watchedToday < videoDailyLimit)
        {
            // The redeem button stays disabled until AfterWatchVideo enables it again.
            pnlMain.pnlMainFreeGcoins.videoRewardItem.btnRedeem.interactable = false;
            pnlLoading.ShowPanel(true);
            VideoAdManager.Instance.PlayVideoAd(
                    user.id.ToString(),
                    BeforeWatchVideo,
                    AfterWatchVideo
                );
        }
        else
        {
            pnlMessage.DisplayErrorMessage(GnLanguage.Get("NO_VIDEO_REWARD"));
        }
    }

    /// <summary>
    /// Ids of zero or less and ids already present are skipped. It can be called before Init, but
    /// the badge is refreshed only after Init.
    /// </summary>
    public void SetRedeemableReward(List<int> rewardIds)
    {
        for (int i = 0; i < rewardIds.Count; i++)
        {
            if (rewardIds[i] > 0)
            {
                if (!claimableUserAchs.ContainsKey(rewardIds[i]))
                {
                    claimableUserAchs.Add(rewardIds[i], true);
                }
            }
        }
        if (isInitialized)
        {
            updateFreeGcoinsCount();
        }
    }

    /// <summary>
    /// Fetches all catalogue and user data in one batch unless it is already loaded. The error
    /// handler given here, or the timeout message when null, is kept for SetupData and
    /// SetupDataError.
    /// </summary>
    public void RetrieveServerData(OnCalbeviaRetrieveDataError onCalbeviaRetrieveDataErrorFunc)
    {
        Debug.Log("retrieve server data");
        pnlLoading.ShowPanel(true);

        if (onCalbeviaRetrieveDataErrorFunc != null)
        {
            OnRetrieveServerDataError = onCalbeviaRetrieveDataErrorFunc;
        }
        else
        {
            OnRetrieveServerDataError = pnlMessage.DisplayConnectionTimeoutErrorMessage;
        }

        if (loadServerDataStatus != GnLoadDataStatus.Loaded)
        {
            loadServerDataStatus = GnLoadDataStatus.Loading;

            // One form carrying the token is shared by the four POSTs. WhenAll yields results in
            // argument order, which SetupData reads as indices 0 to 12, so adding or moving a
            // request means changing both places.
            WWWForm form = new WWWForm();
            form.AddField("token", token);
            //get games
            //get game platform
            //get game locale
            //get game achievement
            //get offers
            //get game purchase
            //get translate
            //get xp table
            //get vungle constants
            //get me
            //get me achievement
            //get me game
            //get user reward
            Observable.WhenAll(
                CreateGet("games"),
                CreateGet("platforms"),
                CreateGet("locales"),
                CreateGet("achievements"),
                CreateGet("offers"),
                CreateGet("purchases"),
                CreateGet("translations"),
                CreateGet("xptable"),
                CreateGet("vungle_constants"),
                CreatePost("me", form),
                CreatePost("me/achievement", form),
                CreatePost("me/game", form),
                CreatePost("me/user_reward", form)
            ).Subscribe(
                xs =>
                {
                    SetupData(xs);
                }, ex =>
                {
                    // Gets any failure that the requests' CatchIgnore lets through, such as a
                    // timeout.
                    SetupDataError();
                });
        }
        else
        {
            // Already loaded: no request is made and the data callback fires at once.
            pnlLoading.ShowPanel(false);
            if (OnRetrieveServerData != null)
            {
                OnRetrieveServerData();
            }
        }
    }

    /// <summary>
    /// Builds all shared state from the thirteen responses. The games must come first so the later
    /// loops can attach to them, xpTable and user must exist before the reward events are credited,
    /// and the countdown must be set before its timer starts.
    /// </summary>
    private void SetupData(string[] res)
    {
        pnlLoading.ShowPanel(false);
        string resGameWww = res[0];
        string resPlatformWww = res[1];
        string resLocaleWww = res[2];
        string resAchievementWww = res[3];
        string resOfferWww = res[4];
        string resPurchaseWww = res[5];
        string resTranslationWww = res[6];
        string resXpTableWww = res[7];
        string resVungleConstantsWww = res[8];
        string resMeWww = res[9];
        string resMeUserAchievementWww = res[10];
        string resMeGameWww = res[11];
        string resMeUserRewardWww = res[12];

        if (resGameWww == null ||
            resPlatformWww == null ||
            resLocaleWww == null ||
            resAchievementWww == null ||
            resOfferWww == null ||
            resPurchaseWww == null ||
            resTranslationWww == null ||
            resXpTableWww == null ||
            resVungleConstantsWww == null ||
            resMeWww == null ||
            resMeUserAchievementWww == null ||
            resMeGameWww == null ||
            resMeUserRewardWww == null)
        {
            if (OnRetrieveServerDataError != null)
            {
                OnRetrieveServerDataError();
            }
            return;
        }

        // Responses are checked in a fixed order. The first error message found is shown and the
        // rest of the setup is skipped.
        string e = null;
        var jsonGame = JSON.Parse(resGameWww) as JSONArray;
        e = HasError(resGameWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonPlatform = JSON.Parse(resPlatformWww) as JSONArray;
        e = HasError(resPlatformWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonLocale = JSON.Parse(resLocaleWww) as JSONArray;
        e = HasError(resLocaleWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonAchievement = JSON.Parse(resAchievementWww) as JSONArray;
        e = HasError(resAchievementWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonOffer = JSON.Parse(resOfferWww) as JSONArray;
        e = HasError(resOfferWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonPurchase = JSON.Parse(resPurchaseWww) as JSONArray;
        e = HasError(resPurchaseWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonTranslation = JSON.Parse(resTranslationWww) as JSONArray;
        e = HasError(resTranslationWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonXpTable = JSON.Parse(resXpTableWww) as JSONArray;
        e = HasError(resXpTableWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonVungleConstants = JSON.Parse(resVungleConstantsWww);
        e = HasError(resVungleConstantsWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonMe = JSON.Parse(resMeWww);
        e = HasError(resMeWww);

        if (e != null)
        {
           
            // A missing user goes to the game's handler and closes the overlay. Without a handler,
            // only the message is shown.
            if (e == "not found")
            {
                if (OnUserNotFoundErrorFunc != null)
                {
                    OnUserNotFoundErrorFunc();
                    Close();
                }
                else
                {
                    pnlMessage.DisplayErrorMessage(e);
                }
            }
            else
            {
                pnlMessage.DisplayErrorMessage(e);
            }
            return;
        }
        var jsonMeUserAchievement = JSON.Parse(resMeUserAchievementWww) as JSONArray;
        e = HasError(resMeUserAchievementWww);
        
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonMeGame = JSON.Parse(resMeGameWww) as JSONArray;
        e = HasError(resMeGameWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }
        var jsonMeUserRewardContainer = JSON.Parse(resMeUserRewardWww);
        e = HasError(resMeUserRewardWww);
        if (e != null)
        {
            pnlMessage.DisplayErrorMessage(e);
            return;
        }

        // thisGame is left as it was if no game id matches gameId.
        foreach (JSONNode resGame in jsonGame) {
            GnGame game = new GnGame();
            game.init(resGame);

            if (game.id == this.gameId)
            {
                thisGame = game;
            }

            games[game.id] = game;
            gameList.Add(game);
        }
        foreach (JSONNode resPlatform in jsonPlatform) {
            GnPlatform platform = new GnPlatform();
            platform.init(resPlatform);
            
            // Platforms, locales and purchases whose game id is not in games are dropped.
            if (games.ContainsKey(platform.gameId)){
                GnGame game = games[platform.gameId];
                game.platforms.Add(platform);
            }
        }
        foreach (JSONNode resLocale in jsonLocale){
            GnLocale locale = new GnLocale();
            locale.init(resLocale);
            
            if (games.ContainsKey(locale.gameId)){
                GnGame game = games[locale.gameId];
                game.locales.Add(locale);
            }
        }
        foreach (JSONNode resAchievement in jsonAchievement){
            GnAchievement achievement = new GnAchievement();
            achievement.init(resAchievement);
            
            // Only achievements with status 1 and a known game are attached.
            if (games.ContainsKey(achievement.gameId) && achievement.status == 1) {
                GnGame game = games[achievement.gameId];
                game.achievements.Add(achievement);
            }
        }

        // Offers are kept whatever their game; their count feeds the offer badge and notifyCount.
        foreach (JSONNode resOffer in jsonOffer){
            GnOffer offer = new GnOffer();
            offer.init(resOffer);
                        
            offerList.Add(offer);
        }

        foreach (JSONNode resPurchase in jsonPurchase){
            GnPurchase purchase = new GnPurchase();
            purchase.init(resPurchase);
            
            if (games.ContainsKey(purchase.gameId)) {
                GnGame game = games[purchase.gameId];
                game.purchases.Add(purchase);
            }
        }

        foreach (JSONNode resTranslation in jsonTranslation){
            string key = (string)resTranslation["Key"];
            string locale = (string)resTranslation["Locale"];
            string translation = (string)resTranslation["Translation"];

            // Each row sets one text for one locale code under its key.
            GnLanguage.Set(locale, key, translation);
        }
        // UpdateLocale relabels only on a language change, so the panels are relabelled here
        // with the texts that have just come.
        pnlLogin.UpdateLocale();
        pnlMain.UpdateLocale();
        pnlMessage.UpdateLocale();
        pnlLoading.UpdateLocale();

        foreach (JSONNode xpRes in jsonXpTable){
            GnXp xp = new GnXp();
            xp.init(xpRes);
            
            // Levels must be unique, because Dictionary.Add throws on a repeated key.
            xpTable.Add(xp.level, xp);
        }
        videoGcoinReward = jsonVungleConstants["RewardAmt"].AsInt;
        videoDailyLimit = jsonVungleConstants["DailyLimit"].AsInt;

        // The user must exist here, before the user achievements and reward events that write to
        // it.
        user = new GnUser();
        user.init(jsonMe);

        foreach (JSONNode achievementRes in jsonMeUserAchievement) {
            GnUserAchievement achievement = new GnUserAchievement();
            achievement.init(achievementRes);

            userAchsMap[achievement.achievementId] = achievement;
            userAchs.Add(achievement);

            // A claimed achievement is also marked claimable, so userAchsMap and claimableUserAchs
            // agree on it.
            if (!claimableUserAchs.ContainsKey(achievement.achievementId))
            {
                claimableUserAchs.Add(achievement.achievementId, true);
            }
        }
        
        foreach (JSONNode resGame in jsonMeGame){
            GnUserGame game = new GnUserGame();
            game.init(resGame);

            this.userGames.Add(game);
            
            if (games.ContainsKey(game.gameId)){
                GnGame g = games[game.gameId];
                // Marks the platform the user has played each game on.
                g.playedPlatform[game.platform] = true;
            }
        }


        if (offerList.Count > 0)
        {
            pnlMain.offersCountBg.gameObject.SetActive(true);
            pnlMain.lblOffersCount.text = "" + offerList.Count;
        }
        else
        {
            pnlMain.offersCountBg.gameObject.SetActive(false);
        }

        //Daily Reward
        HandleUserRewardJson(jsonMeUserRewardContainer);

        // Starts the one-second countdown. A second subscription can only come from another
        // successful load, and that cannot happen once the status is Loaded.
        initGcoinRewardTimer();
        loadServerDataStatus = GnLoadDataStatus.Loaded;
        updateFreeGcoinsCount();
        initMainUI();
        if (OnRetrieveServerData != null)
        {
            OnRetrieveServerData();
        }
    }

    /// <summary>
    /// Returns the status to NotLoaded so a later RetrieveServerData retries, then reports through
    /// the stored error handler.
    /// </summary>
    private void SetupDataError()
    {
        if (loadServerDataStatus == GnLoadDataStatus.Loading)
            loadServerDataStatus = GnLoadDataStatus.NotLoaded;

        pnlLoading.ShowPanel(false);
        if (OnRetrieveServerDataError != null)
        {
            OnRetrieveServerDataError();
        }
    }
    
    /// <summary>
    /// Reads the server clock and next reward time, credits the new events and shows the countdown.
    /// For example, CurrentTime 1000 and NextRewardTime 4600 give 3600 seconds, shown as
    /// "(01:00:00)".
    /// </summary>
    private void HandleUserRewardJson(JSONNode jsonMeUserRewardContainer)
    {
        // Only events after this index are credited, so rewards still queued for display are not
        // credited again.
        int firstNewReward = userRewards.Count;
        double resCurrentTime = jsonMeUserRewardContainer["CurrentTime"].AsDouble;
        double resNextReward = jsonMeUserRewardContainer["NextRewardTime"].AsDouble;

        user.nextGcoinRewardTime = resNextReward;
        
        JSONArray jsonMeUserReward = jsonMeUserRewardContainer["RewardEvents"] as JSONArray;
        foreach (JSONNode rewardRes in jsonMeUserReward) {
            GnUserReward reward = new GnUserReward();
            reward.init(rewardRes);
            userRewards.Add(reward);
        }
        GiveUserReward(firstNewReward);

        timeToNextGcoinReward = user.nextGcoinRewardTime - resCurrentTime;
        if (timeToNextGcoinReward > 0)
        {
            pnlMain.lblGcoinCountdown.text = "(" + ConvertToHMS((int)timeToNextGcoinReward) + ")";
            pnlMain.lblGcoinCountdown.gameObject.SetActive(true);
        }
        else
        {
            pnlMain.lblGcoinCountdown.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Credits each new event to the user's coins or XP. When both a coin interval reward and an XP
    /// reward arrived, the XP amount goes into the coin entry's info text and the XP entry is
    /// removed. A level-up entry then follows the coin entry if a level was gained.
    /// </summary>
    private void GiveUserReward(int firstNewReward)
    {
        int gcoin_reward_interval_index = -1;
        int daily_xp_reward_index = -1;
        bool hasLevelUp = false;
        for (int i = firstNewReward; i < userRewards.Count; i++)
        {
            switch (userRewards[i].id)
            {
                case "gcoin_reward_interval":
                    gcoin_reward_interval_index = i;
                    user.gcoin += userRewards[i].amount;
                    break;
                case "daily_xp_reward":
                    daily_xp_reward_index = i;
                    user.xp += userRewards[i].amount;

                    // At most one level per XP event. With 950 XP, a 100 XP reward and a threshold
                    // of 1000, 1050 exceeds 1000 and the level rises by one, even if 1050 also
                    // passes the next level's threshold.
                    if (user.xp > this.xpTable[user.level].xp)
                    {
                        user.level++;
                        hasLevelUp = true;
                    }
                    break;
                case "cumulative_reward":
                    user.gcoin += userRewards[i].amount;
                    break;
                case "credit_item":
                    user.gcoin += userRewards[i].amount;
                    break;
            }
        }

        // Example: [coin 100, xp 50] sets the coin info to "50", removes index 1 and inserts any
        // level-up at index 1. [xp 50, coin 100] removes index 0, shifting the coin entry to 0, so
        // the level-up again lands at index 1.
        if (gcoin_reward_interval_index > -1 && daily_xp_reward_index > -1)
        {
            userRewards[gcoin_reward_interval_index].info = userRewards[daily_xp_reward_index].amount.ToString("N0");
            // Removing the XP entry shifts the coin entry's index down by one if the XP entry came
            // first.
            userRewards.RemoveAt(daily_xp_reward_index);
            if (daily_xp_reward_index < gcoin_reward_interval_index)
                gcoin_reward_interval_index--;
            
            if (hasLevelUp)
            {
                GnUserReward levelUpReward = new GnUserReward();
                levelUpReward.id = "level_up";
                levelUpReward.amount = user.level;
                userRewards.Insert(gcoin_reward_interval_index + 1, levelUpReward);
            }
        }
    }

    /// <summary>
    /// Shows only the front reward and then removes it. CloseMessagePanel calls this again for the
    /// next one. A cumulative_reward entry must carry an integer string in info for int.Parse.
    /// </summary>
    private void DisplayUserReward()
    {
        if (userRewards.Count > 0)
        {
            switch (userRewards[0].id)
            {
                case "gcoin_reward_interval":
                    pnlMessage.DisplayLoginReward(userRewards[0].amount, userRewards[0].info);
                    break;
                case "level_up":
                    pnlMessage.DisplayLevelUpReward(userRewards[0].amount);
                    break;
                case "cumulative_reward":
                    pnlMessage.DisplayCumulativeLoginGcoinReward(userRewards[0].amount,int.Parse(userRewards[0].info));
                    break;
                case "credit_item":
                    pnlMessage.DisplayCreditItemReward(userRewards[0].amount, userRewards[0].info);
                    break;
            }
            pnlMain.RefreshUserUI();
            userRewards.RemoveAt(0);
        }
    }

    /// <summary>
    /// Hides the message, then continues the reward chain. The next queued reward comes first, then
    /// the daily collection if it is due. With the main panel hidden and login not showing, the
    /// overlay closes.
    /// </summary>
    public void CloseMessagePanel()
    {
        pnlMessage.gameObject.SetActive(false);
        if (pnlMain.gameObject.activeSelf)
        {
            if(userRewards.Count > 0)
            {
                DisplayUserReward();
            }
            else if (canCollectDailyReward)
            {
                collectDailyReward();
            }
        }
        else
        {
            if(!pnlLogin.gameObject.activeSelf)
            {
                Close();
            }
        }
    }

    /// <summary>
    /// Asks the server for a key to tie the video to the reward. Failures show nothing and leave
    /// currentVideoKey unchanged.
    /// </summary>
    public void BeforeWatchVideo()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", token);

        CreatePost("me/video/beforewatch", form, null, true).Subscribe(
                x =>
                {
                    beforeWatchVideoRes(x);
                },
                ex =>
                {
                    ErrorResponse(ex, "Before watch video");
                });
    }

    private void beforeWatchVideoRes(string res)
    {
        var jsonRes = JSON.Parse(res);
        string e = HasError(res);
        if (e == null)
        {
            currentVideoKey = jsonRes["VideoKey"];
        }
    }

    /// <summary>
    /// Re-enables the redeem button, then claims the video reward with the stored key behind the
    /// loading panel.
    /// </summary>
    public void AfterWatchVideo()
    {
        if (pnlMain.pnlMainFreeGcoins.videoRewardItem != null)
            pnlMain.pnlMainFreeGcoins.videoRewardItem.btnRedeem.interactable = true;

        pnlLoading.ShowPanel(true);

        WWWForm form = new WWWForm();
        form.AddField("token", token);
        form.AddField("video_key", currentVideoKey);

        CreatePost("me/video/afterwatch", form, null, true).Subscribe(
                x =>
                {
                    afterWatchVideoRes(x);
                },
                ex =>
                {
                    ErrorResponse(ex, "After watch video", true);
                });
    }

    /// <summary>
    /// On success, credits the coins and sets watchedToday from the server so the daily limit check
    /// stays current. Two known refusals map to the localized no-reward text, and any other error
    /// is shown as sent.
    /// </summary>
    private void afterWatchVideoRes(string res)
    {
        pnlLoading.ShowPanel(false);
        var jsonRes = JSON.Parse(res);
        string e = HasError(res);
        if (e == null)
        {
            int resGcoin = jsonRes["Gcoin"].AsInt;
            user.gcoin += resGcoin;
            pnlMessage.DisplayReceiveGcoinMessage(resGcoin);

            user.watchedToday = jsonRes["WatchedToday"].AsInt;

            pnlMain.RefreshUserUI();
        }
        else if (e == "No video reward" || e == "Daily limit reached")
        {
            pnlMessage.DisplayErrorMessage(GnLanguage.Get("NO_VIDEO_REWARD"));
        }
        else
        {
            pnlMessage.DisplayErrorMessage(e);
        }
        updateFreeGcoinsCount();
    }

    /// <summary>
    /// Example: claimable ids {3, 5, 7} with 3 claimed gives 2. A ready ad with watchedToday 1
    /// under a limit of 3 adds 1. Two offers then make notifyCount 3 + 2 = 5.
    /// </summary>
    private void updateFreeGcoinsCount()
    {
        if (!isInitialized || user == null) { return; }

        notifyCount = 0;

        int freeGcoinsCount = 0;
        foreach (KeyValuePair<int, bool> a in claimableUserAchs)
        {
            if (!Calbevia.Instance.userAchsMap.ContainsKey(a.Key))
            {
                freeGcoinsCount++;
            }
        }
        if ((VideoAdManager.Instance.IsUnityAdAvailable() || VideoAdManager.Instance.IsVungleAdAvailable()) && user.watchedToday < videoDailyLimit)
        {
            freeGcoinsCount++;
        }

        if (freeGcoinsCount > 0)
        {
            pnlMain.freeGcoinsCountBg.gameObject.SetActive(true);
            pnlMain.lblFreeGcoinsCount.text = "" + freeGcoinsCount;
        }
        else
        {
            pnlMain.freeGcoinsCountBg.gameObject.SetActive(false);
        }

        // notifyCount also counts offers, but the free-coin badge above counts only achievements
        // and video.
        notifyCount = freeGcoinsCount + offerList.Count;
        if (OnNotifyCountUpdateFunc != null)
        {
            OnNotifyCountUpdateFunc(notifyCount);
        }
    }


    public void ShowConnectionTimeoutErrorMessage()
    {
        pnlMessage.DisplayConnectionTimeoutErrorMessage();
        Instance.pnlLoading.ShowPanel(false);
    }

    /// <summary>
    /// Adds an eight-second timeout, retries failures up to the given count with a one-second wait,
    /// and turns a WWW error into an empty result. Timeouts and other exceptions still reach the
    /// subscriber. A successful body is decoded to text.
    /// </summary>
    public IObservable<string> CreatePost(string uri, WWWForm form, IProgress<float> progress = null, bool isShowError = false)
    {
        return ObservableWWW.PostWWW(ApiBaseUrl + uri, form, requestHeader, progress)
            .Timeout(TimeSpan.FromSeconds(8))
            .OnErrorRetry((Exception ex) => { Debug.Log("OnErrorRetry " + ApiBaseUrl + uri); }, 2, TimeSpan.FromSeconds(1))
            .CatchIgnore((WWWErrorException ex) =>
            {
                // A WWW error during a load returns the status to NotLoaded so a later
                // RetrieveServerData tries again.
                if (loadServerDataStatus == GnLoadDataStatus.Loading)
                    loadServerDataStatus = GnLoadDataStatus.NotLoaded;

                if (isShowError)
                {
                    ShowConnectionTimeoutErrorMessage();
                }
                if (ex.HasResponse)
                {
                    Debug.Log("error " + uri + " " + ex.StatusCode);
                }
                foreach (KeyValuePair<string, string> kv in ex.ResponseHeaders)
                {
                    Debug.Log(kv.Key + ":" + kv.Value);
                }
            })
            .Select(www => decodeResponse(www));
    }

    /// <summary>
    /// Same pipeline as CreatePost, but its error handler leaves loadServerDataStatus as it is.
    /// </summary>
    private IObservable<string> CreateGet(string uri, IProgress<float> progress = null, bool isShowError = false)
    {
        return ObservableWWW.GetWWW(ApiBaseUrl + uri, requestHeader, progress)
            .Timeout(TimeSpan.FromSeconds(8))
            .OnErrorRetry((Exception ex) => { Debug.Log("OnErrorRetry " + ApiBaseUrl + uri); }, 2, TimeSpan.FromSeconds(1))
            .CatchIgnore((WWWErrorException ex) =>
            {
                if (isShowError)
                {
                    ShowConnectionTimeoutErrorMessage();
                }
                if (ex.HasResponse)
                {
                    Debug.Log("status code: " + ex.StatusCode);
                }
                foreach (KeyValuePair<string, string> kv in ex.ResponseHeaders)
                {
                    Debug.Log(kv.Key + ":" + kv.Value);
                }
            })
            .Select(www => decodeResponse(www));
    }

    /// <summary>
    /// Returns the body as text, gunzipping it as UTF-8 when the response header says gzip. The
    /// request is disposed on both paths.
    /// </summary>
    string decodeResponse(WWW www)
    {
        string contentEncoding = string.Empty;
        www.responseHeaders.TryGetValue("CONTENT-ENCODING", out contentEncoding);
        if (contentEncoding == "gzip")
        {
            using (MemoryStream ms = new MemoryStream(www.bytes))
            using (GZipStream gzip = new GZipStream(ms, CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
            {
                // The compressed bytes were handed to the stream above, so the request is disposed
                // before the stream is read.
                www.Dispose();
                www = null;
                return reader.ReadToEnd();
            }
        }
        string res = www.text;
        www.Dispose();
        www = null;
        return res;
    }


    /// <summary>
    /// Only the status reset and the optional timeout message happen here; nothing is logged.
    /// </summary>
    public void ErrorResponse(Exception ex, string msg = "", bool isShowError = false)
    {
        if (loadServerDataStatus == GnLoadDataStatus.Loading)
            loadServerDataStatus = GnLoadDataStatus.NotLoaded;

        if (isShowError)
        {
            ShowConnectionTimeoutErrorMessage();
        }
    }
    public void ErrorResponse(string msg = "")
    {
        Debug.Log(msg);
    }

    /// <summary>
    /// Returns the server's message, or null when the body is not an error. For example,
    /// {"Maintenance":"..."} returns that text, {"error":true,"msg":"not found"} returns "not
    /// found", and a plain array returns null. A maintenance key takes precedence over an error
    /// key.
    /// </summary>
    public string HasError(string res)
    {
        JSONNode jsonRes = JSON.Parse(res);
        if (jsonRes != null)
        {
            if (jsonRes["Maintenance"] != null)
            {
                print("UNDER MAINTENANCE");
                return (string)jsonRes["Maintenance"];
            }
            else if (jsonRes["error"] != null)
            {
                print("HAS ERROR: " + (string)jsonRes["msg"]);
                return (string)jsonRes["msg"];
            }
        }
        return null;
    }

    /// <summary>
    /// Runs the download as a coroutine on this component, so it stops if the component's
    /// GameObject is destroyed.
    /// </summary>
    public void GetTexture(RawImage image, string url)
    {
        StartCoroutine(DoGetTexture(image, url));
    }

    /// <summary>
    /// A cached URL is applied at once. Otherwise the image is downloaded, stored under its URL and
    /// applied to the image.
    /// </summary>
    public IEnumerator DoGetTexture(RawImage image, string url)
    {
        if (textures.ContainsKey(url))
        {
            if (image != null)
            {
                image.texture = textures[url];
            }
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;
        // A failed download is not cached, so a later call tries again. The size is taken from
        // the texture already on the image.
        if (www.error != null || image == null || image.texture == null)
        {
            www.Dispose();
            yield break;
        }

        // The new texture takes its size from the placeholder texture already on the image.
        // LoadImageIntoTexture then fills it with the downloaded image.
        Texture2D texture = new Texture2D(image.texture.width, image.texture.height, TextureFormat.ETC_RGB4, false);
        www.LoadImageIntoTexture(texture);

        // Another call for the same URL may have finished during the download; the texture cached
        // first is kept and applied.
        if (!textures.ContainsKey(url))
        {
            textures.Add(url, texture);
        }
        if (image != null)
        {
            image.texture = textures[url];
        }

        // Destroys the texture object that WWW creates when its texture property is read, then
        // asks Unity to unload unused assets.
        DestroyImmediate(www.texture);
        www.Dispose();
        www = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Ticks once a second on the main thread, ignoring Time.timeScale, and only while the
    /// remaining time is at least 0. It therefore stops after the value drops below 0, until
    /// HandleUserRewardJson sets a new positive time.
    /// </summary>
    private void initGcoinRewardTimer()
    {
        Observable.Interval(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale).Where(x => timeToNextGcoinReward >= 0).Subscribe(x =>
        {
            timeToNextGcoinReward--;
            if (timeToNextGcoinReward > 0)
            {
                pnlMain.lblGcoinCountdown.text = "(" + ConvertToHMS((int)timeToNextGcoinReward) + ")";
            }
            else
            {
                pnlMain.lblGcoinCountdown.gameObject.SetActive(false);
                canCollectDailyReward = true;

                // Collects at once only when the overlay is open with no message or loading panel.
                // Otherwise the flag waits for Open or CloseMessagePanel.
                if (isOpen && !pnlMessage.gameObject.activeSelf && !pnlLoading.gameObject.activeSelf)
                {
                    collectDailyReward();
                }
            }
        });
    }

    /// <summary>
    /// ToLocalTime treats the unspecified-kind epoch as UTC, so the result is the number of seconds
    /// between a local time and the epoch in local time.
    /// </summary>
    public static double DateTimeToUnixTimestamp(DateTime dateTime)
    {
        return (dateTime - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
    }

    /// <summary>
    /// Under a minute shows seconds, for example 45 gives "45s". Otherwise the hours part is shown
    /// only when nonzero: 90 gives "01:30" and 3725 gives "01:02:05".
    /// </summary>
    private static String ConvertToHMS(int seconds)
    {
        stringBuilder.Remove(0, stringBuilder.Length);
        if(seconds < 60)
        {
            stringBuilder.Append(seconds);
            stringBuilder.Append("s");
            return stringBuilder.ToString();
        }
        int sec = seconds % 60;
        int minutes = (int) Mathf.Floor((seconds % 3600) / 60);
        int hours = (int) Mathf.Floor((seconds / 3600));

        if (hours != 0)
        {
            stringBuilder.Append(DoubleDigitFormat(hours));
            stringBuilder.Append(":");
        }
        stringBuilder.Append(DoubleDigitFormat(minutes));
        stringBuilder.Append(":");
        stringBuilder.Append(DoubleDigitFormat(sec));

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Pads to at least two digits: 5 gives "05", and 123 stays "123".
    /// </summary>
    private static String DoubleDigitFormat(int num)
    {
        return num.ToString("00");
    }

    /// <summary>
    /// Relabels the four panels only when the language actually changes.
    /// </summary>
    public void UpdateLocale(GnLanguageId languageId)
    {
        if (GnLanguage.currentLanguage != languageId)
        {
            GnLanguage.currentLanguage = languageId;
            pnlLogin.UpdateLocale();
            pnlMain.UpdateLocale();
            pnlMessage.UpdateLocale();
            pnlLoading.UpdateLocale();
        }
    }

    /// <summary>
    /// Callback types for the public hooks above. OnCalbeviaClaimReward receives the achievement
    /// id, and OnCalbeviaNotifyCountUpdate receives the recomputed notifyCount.
    /// </summary>
    public delegate void OnCalbeviaClose();
    public delegate void OnCalbeviaLogin();
    public delegate void OnCalbeviaRetrieveData();
    public delegate void OnCalbeviaRetrieveDataError();
    public delegate void OnCalbeviaClaimReward(int rewardId);
    public delegate void OnCalbeviaPurchase(int purchaseAmt, string purchaseUnit);
    public delegate void OnCalbeviaClaimPromoCode(int itemAmt, string itemUnit);
    public delegate void OnCalbeviaFBLogin();
    public delegate void OnUserNotFoundError();
    public delegate void OnCalbeviaNotifyCountUpdate(int notifyCount);
}
