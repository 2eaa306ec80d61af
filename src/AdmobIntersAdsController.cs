/*
 * Shows interstitial ads through GoogleMobileAd. Init starts the plugin if needed, subscribes to
 * its load, open and close events and requests the first ad. Show displays an ad when one is
 * ready, and each close requests the next, relaying open and close to OnShow and OnClosed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdmobIntersAdsController : IntersAdsController
{
    public override void Init()
    {
        // When disabled, nothing subscribes and no ad is requested.
        if(_enable == false)
            return;
        base.Init();
		if (!GoogleMobileAd.IsInited)
		{
			GoogleMobileAd.Init();
		}
		GoogleMobileAd.OnInterstitialLoaded += OnInterstisialsLoaded;
		GoogleMobileAd.OnInterstitialOpened += OnInterstisialsOpen;
		GoogleMobileAd.OnInterstitialClosed += OnInterstisialsClosed;

		GoogleMobileAd.LoadInterstitialAd();
        Debug.Log("AdmobIntersAdsController: Init");

	}

    public override bool Show()
    {
        // If the base check refuses, no ad is shown or requested.
        if (!base.Show()) return false;

        if (GoogleMobileAd.IsInterstitialReady)
        {
			GoogleMobileAd.ShowInterstitialAd();
            return true;
        }
        // Nothing is ready (a load failed): ask for the next one, so a later Show finds it.
        GoogleMobileAd.LoadInterstitialAd();
        Debug.Log("AdmobIntersAdsController: Show");
		return false;
    }

	protected void OnInterstisialsLoaded()
	{
		if (_enable == false)
			return;
		Debug.Log("AdmobIntersAdsController: OnInterstisialsLoaded");
	}
	protected void OnInterstisialsOpen()
	{
		if (_enable == false)
			return;

		OnShow.Invoke();
		Debug.Log("AdmobIntersAdsController: OnInterstisialsOpen");
	}
	protected void OnInterstisialsClosed()
	{
		if (_enable == false)
			return;


		OnClosed.Invoke();
		// Requesting right after a close keeps an ad loading for the next Show.
		GoogleMobileAd.LoadInterstitialAd();
		Debug.Log("AdmobIntersAdsController: OnInterstisialsClosed");
	}

}
