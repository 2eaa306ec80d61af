// Plain stand-in for the AdMob plug-in (GoogleMobileAd): ads load and play in simulated time.
using System;
using UnityEngine;

/// <summary>
/// Interstitial and rewarded video ads. Every callback arrives on a later frame through
/// Host.Schedule, never inside the call that caused it.
/// </summary>
public static class GoogleMobileAd
{
	/// <summary>Set by tests or the host: false means the network has no ad to give (loads fail).</summary>
	public static bool HasFill = true;

	/// <summary>How long a load takes; a test may slow the network past the game's 15 s wait.</summary>
	public static float LoadSeconds = 1f;
	public const float InterstitialSeconds = 2f;
	public const float VideoSeconds = 3f;

	public static bool IsInited { get; private set; }
	public static bool IsInterstitialReady { get; private set; }
	public static bool IsRewardedVideoReady { get; private set; }

	public static event Action OnInterstitialLoaded;
	public static event Action OnInterstitialOpened;
	public static event Action OnInterstitialClosed;

	public static event Action<string, int> OnRewarded;
	public static event Action OnRewardedVideoAdClosed;
	public static event Action<int> OnRewardedVideoAdFailedToLoad;
#pragma warning disable 0414 // never raised: the stand-in has no ad to click away to
	public static event Action OnRewardedVideoAdLeftApplication;
#pragma warning restore 0414
	public static event Action OnRewardedVideoLoaded;
	public static event Action OnRewardedVideoAdOpened;
	public static event Action OnRewardedVideoStarted;

	public static void Init()
	{
		IsInited = true;
		Debug.Log("[AdMob] initialised");
	}

	public static void LoadInterstitialAd()
	{
		Debug.Log("[AdMob] interstitial loading");
		Host.Schedule(LoadSeconds, () => {
			if (!HasFill) {
				Debug.Log("[AdMob] interstitial failed to load (no fill)");
				return;
			}
			IsInterstitialReady = true;
			Debug.Log("[AdMob] interstitial loaded");
			if (OnInterstitialLoaded != null) OnInterstitialLoaded();
		});
	}

	public static void ShowInterstitialAd()
	{
		if (!IsInterstitialReady) {
			Debug.Log("[AdMob] interstitial not ready, nothing shown");
			return;
		}
		IsInterstitialReady = false;
		Debug.Log("[AdMob] interstitial showing");
		Host.Schedule(0f, () => {
			Debug.Log("[AdMob] interstitial opened");
			if (OnInterstitialOpened != null) OnInterstitialOpened();
			Host.Schedule(InterstitialSeconds, () => {
				Debug.Log("[AdMob] interstitial closed");
				if (OnInterstitialClosed != null) OnInterstitialClosed();
			});
		});
	}

	public static void LoadRewardedVideo()
	{
		Debug.Log("[AdMob] rewarded video loading");
		Host.Schedule(LoadSeconds, () => {
			if (!HasFill) {
				Debug.Log("[AdMob] rewarded video failed to load (3: no fill)");
				if (OnRewardedVideoAdFailedToLoad != null) OnRewardedVideoAdFailedToLoad(3);
				return;
			}
			IsRewardedVideoReady = true;
			Debug.Log("[AdMob] rewarded video loaded");
			if (OnRewardedVideoLoaded != null) OnRewardedVideoLoaded();
		});
	}

	public static void ShowRewardedVideo()
	{
		if (!IsRewardedVideoReady) {
			Debug.Log("[AdMob] rewarded video not ready, nothing shown");
			return;
		}
		IsRewardedVideoReady = false;
		Debug.Log("[AdMob] rewarded video showing");
		Host.Schedule(0f, () => {
			Debug.Log("[AdMob] rewarded video opened");
			if (OnRewardedVideoAdOpened != null) OnRewardedVideoAdOpened();
			Debug.Log("[AdMob] rewarded video started");
			if (OnRewardedVideoStarted != null) OnRewardedVideoStarted();
			Host.Schedule(VideoSeconds, () => {
				Debug.Log("[AdMob] rewarded: coins x1");
				if (OnRewarded != null) OnRewarded("coins", 1);
				Debug.Log("[AdMob] rewarded video closed");
				if (OnRewardedVideoAdClosed != null) OnRewardedVideoAdClosed();
			});
		});
	}

	/// <summary>Back to the start: not inited, nothing loaded, no listeners, fill on.</summary>
	public static void Reset()
	{
		HasFill = true;
		LoadSeconds = 1f;
		IsInited = false;
		IsInterstitialReady = false;
		IsRewardedVideoReady = false;
		OnInterstitialLoaded = null;
		OnInterstitialOpened = null;
		OnInterstitialClosed = null;
		OnRewarded = null;
		OnRewardedVideoAdClosed = null;
		OnRewardedVideoAdFailedToLoad = null;
		OnRewardedVideoAdLeftApplication = null;
		OnRewardedVideoLoaded = null;
		OnRewardedVideoAdOpened = null;
		OnRewardedVideoStarted = null;
	}

}
