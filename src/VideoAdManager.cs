using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdManager : MonoBehaviour {
    private static VideoAdManager _instance;

    private bool isInit;

    public string vungleAndroidAppId;
    public string vungleIosAppId;

    public string unityAdsAndroidAdId;
    public string unityAdsIosAdId;

    public delegate void OnVungleCachedAdAvailableDelegate();
    public OnVungleCachedAdAvailableDelegate OnVungleCachedAdAvailableFunc;

    public delegate void BeforeVideoAdViewedDelegate();
    public BeforeVideoAdViewedDelegate BeforeVideoAdViewedFunc;

    public delegate void AfterVideoAdViewedDelegate();
    public AfterVideoAdViewedDelegate AfterVideoAdViewedFunc;

    void Awake() {
        if (_instance == null) {
            _instance = this;
            DontDestroyOnLoad(this);
        }
    }

    public void Init() {
        if (isInit == false) {
            isInit = true;

            Vungle.init(vungleAndroidAppId, vungleIosAppId, string.Empty);
            Vungle.onCachedAdAvailableEvent += OnVungleCachedAdAvailable;
            Vungle.onAdViewedEvent += OnVungleAdViewed;

            string appId = string.Empty;
            #if UNITY_ANDROID
            appId = unityAdsAndroidAdId;
            #elif UNITY_IPHONE || UNITY_IOS
            appId = unityAdsIosAdId;
            #endif
            Advertisement.Initialize(appId, false);
        }
    }

    public static VideoAdManager Instance
    {
        get
        {
            if (_instance == null) {
                _instance = FindObjectOfType<VideoAdManager>();
               if (_instance != null) {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }

    public bool IsVungleAdAvailable() {
        return Vungle.isAdvertAvailable();
    }

    void PlayVungleAd(string userId) {
        Vungle.playAd(false, string.Empty, 6);
        if (BeforeVideoAdViewedFunc != null) {
            BeforeVideoAdViewedFunc();
        }
    }

    void OnVungleCachedAdAvailable() {
        if (OnVungleCachedAdAvailableFunc != null) {
            OnVungleCachedAdAvailableFunc();
        }
    }

    void OnVungleAdViewed(double watched, double length) {
        if (AfterVideoAdViewedFunc != null) {
            AfterVideoAdViewedFunc();
        }
    }

    public bool IsUnityAdAvailable() {
        return Advertisement.IsReady("defaultVideoAndPictureZone");
    }

    void PlayUnityAd(string userId) {
        var options = new ShowOptions
        {
            pause = false,
            resultCallback = result =>
            {
                if (result.ToString() == "Finished") {
                    if (AfterVideoAdViewedFunc != null) {
                        AfterVideoAdViewedFunc();
                    }
                }
            }
        };
        if (BeforeVideoAdViewedFunc != null) {
            BeforeVideoAdViewedFunc();
        }
        Advertisement.Show("defaultVideoAndPictureZone", options);
    }

    public void PlayVideoAd(string userId, BeforeVideoAdViewedDelegate BeforeVideoAdViewedFunc, AfterVideoAdViewedDelegate AfterVideoAdViewedFunc) {
        this.BeforeVideoAdViewedFunc = BeforeVideoAdViewedFunc;
        this.AfterVideoAdViewedFunc = AfterVideoAdViewedFunc;
        bool tryToPlayUnityAd = false;
        bool tryToPlayVungleAd = false;
        if (IsUnityAdAvailable() && IsVungleAdAvailable()) {
            int rand = Random.Range(0, 10);
            if (rand <= 4) {
                tryToPlayUnityAd = true;
            } else {
                tryToPlayVungleAd = true;
            }
        } else if (IsUnityAdAvailable()) {
            tryToPlayUnityAd = true;
        } else {
            tryToPlayVungleAd = true;
        }
        if (tryToPlayUnityAd) {
            PlayUnityAd(userId);
        } else if (tryToPlayVungleAd) {
            PlayVungleAd(userId);
        }
    }
}
