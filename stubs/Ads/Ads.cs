// Stand-in for the ad plug-ins (GoogleMobileAds.Api, UnityEngine.Advertisements, Vungle), written for this project from
// their callers in src/: ads load and report ready; showing one prints "Ad shown: ..." and reports it watched after its 15 seconds on the frame loop.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		string adUnitId;
		public event EventHandler<EventArgs> AdLoaded;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { StubEngine.Post(() => { if (AdLoaded != null) AdLoaded(this, EventArgs.Empty); }); }
		public void Show() { Console.WriteLine("Ad shown: banner " + adUnitId); }
		public void Hide() { Console.WriteLine("Ad hidden: banner " + adUnitId); }
	}

	public class InterstitialAd
	{
		string adUnitId;
		bool loaded;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { loaded = true; }
		public bool IsLoaded() { return loaded; }
		public void Show() { loaded = false; Console.WriteLine("Ad shown: interstitial " + adUnitId); }
		public void Destroy() { loaded = false; }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static void Initialize(string appId, bool testMode) { initialized = true; }
		public static bool IsReady(string zoneId) { return initialized; }
		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("Ad shown: Unity Ads " + zoneId);
			Vungle.afterAd(() => { if (options.resultCallback != null) options.resultCallback(ShowResult.Finished); });
		}
	}
}

public static class Vungle
{
	static bool initialized;
	public static event Action onCachedAdAvailableEvent;
	/// Arguments: seconds watched, length of the ad.
	public static event Action<double, double> onAdViewedEvent;

	/// Starts a fresh session: the handlers of an earlier game are dropped, and the cached ad is announced on the next frame.
	public static void init(string androidAppId, string iosAppId, string windowsAppId)
	{
		initialized = true;
		onCachedAdAvailableEvent = null;
		onAdViewedEvent = null;
		StubEngine.Post(() => { if (onCachedAdAvailableEvent != null) onCachedAdAvailableEvent(); });
	}

	public static bool isAdvertAvailable() { return initialized; }

	public static void playAd(bool incentivized, string user, int orientation)
	{
		Console.WriteLine("Ad shown: Vungle");
		afterAd(() => { if (onAdViewedEvent != null) onAdViewedEvent(15, 15); });
	}

	/// An ad plays for its 15 seconds of frame time (unscaled) before it reports, as the portal's video reward relies on:
	/// the server's answer to its "before" call comes while the ad plays.
	internal static void afterAd(Action report)
	{
		float end = Time.unscaledTime + 15;
		Action wait = null;
		wait = () => { if (Time.unscaledTime < end) StubEngine.Post(wait); else report(); };
		StubEngine.Post(wait);
	}
}
