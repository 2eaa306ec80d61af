/*
 * Drives Fyber rewarded videos and turns the SDK callbacks into VideoAdsController events. Init
 * starts the SDK with the app id and token and subscribes to its callbacks. PreCache requests a
 * video only from the Init status, and OnAdAvailable stores the returned Ad in _ad, which IsReady
 * and Show rely on. Show plays the stored ad at once or reserves the request, and CheckReserved
 * replays a reserved cache or show when a callback moves _status. A finished ad moves the status
 * to Watched, and the currency callbacks bring it back to Init.
 */
using UnityEngine;
using System;

/// <summary>
/// Fyber video 広告制御
/// </summary>
public class FyberVideoAdsController : VideoAdsController
{
    /// <summary>
    /// 動画広告状態 列挙
    /// </summary>
    protected enum VideoAdsStatus
    {
        Init,           // 初期状態
        PreCaching,     // キャッシュ待ち
        Ready,          // 再生可能
        Watching,       // 視聴中
        Watched,        // 視聴完了
    }

    /// <summary>
    /// Holds the ad delivered by OnAdAvailable. It is cleared when played, when no ad is available
    /// and when the ad starts, so a non-null value means one unplayed video.
    /// </summary>
    protected FyberPlugin.Ad _ad;
    protected VideoAdsStatus _status;
    protected bool _isShowReserved;
    protected bool _isCacheReserved;

    protected string _appId = string.Empty;
    protected string _token = string.Empty;

    public FyberVideoAdsController(string appId, string token) : base()
	{
        _appId = appId;
        _token = token;
    }

	public override void Init()
	{
		if (!_enable) {
			return;
		}
        
		base.Init();

        FyberPlugin.FyberLogger.EnableLogging(true);
        // Logging is switched on unconditionally before the SDK is started with the constructor's
        // id and token.
        FyberPlugin.Fyber.With(_appId).WithSecurityToken(_token).Start();
        FyberPlugin.FyberCallback.AdAvailable += OnAdAvailable;
        FyberPlugin.FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberPlugin.FyberCallback.RequestFail += OnRequestFail;
        FyberPlugin.FyberCallback.AdStarted += OnAdStarted;
        FyberPlugin.FyberCallback.AdFinished += OnAdFinished;
        FyberPlugin.FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
		FyberPlugin.FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
        
        Debug.Log("FyberVideoAdsController: Init");
	}

	public override bool Show()
	{
        if (!base.Show()) {
            return false;
        }
        
        if (_ad != null) {
            _ad.Start();
            // Cleared at once, so a second Show call before OnAdStarted takes the reserve path
            // instead of starting the same ad again.
            _ad = null;
            _isShowReserved = false;
            return true;
        } else {
            _isShowReserved = true;
            PreCache();
        }
        
        Debug.Log("FyberVideoAdsController: Show");
        return false;
	}

    public override bool IsReady() {
        return _ad != null;
    }
    
	public override void CancelShow()
	{
        _isShowReserved = false;
	}

	public override void PreCache()
	{
        // After a successful view the status stays Watched until a currency callback arrives.
        // PreCache then only sets _isCacheReserved, and the load runs from CheckReserved once the
        // status is Init again.
        switch (_status) {
            case VideoAdsStatus.Init:
                _isCacheReserved = false;
                break;
            case VideoAdsStatus.Watched:
                _isCacheReserved = true;
                return;
            default:
                return;
        }
        
        FyberPlugin.VirtualCurrencyRequester vcsRequester = FyberPlugin.VirtualCurrencyRequester.Create().NotifyUserOnReward(false);
        // Reward and completion notices to the user are turned off.
        FyberPlugin.RewardedVideoRequester.Create().WithVirtualCurrencyRequester(vcsRequester).NotifyUserOnCompletion(false).Request();
        _status = VideoAdsStatus.PreCaching;
        Debug.Log("FyberVideoAdsController: PreCache");
    }
    
    protected void CheckReserved() {
        
        if (_isCacheReserved) {
            PreCache();
        } else if (_isShowReserved) {
            Show();
        }
    }
    
    private void OnAdAvailable(FyberPlugin.Ad ad)
	{
		switch (ad.AdFormat) {
		case FyberPlugin.AdFormat.REWARDED_VIDEO:
            _ad = ad;
            _status = VideoAdsStatus.Ready;
            CheckReserved();
            OnUpdateIsReady(IsReady());
            Debug.Log("FyberVideoAdsController: OnAdAvailable");
			break;
		default:
			break;
		}
	}

	private void OnAdNotAvailable(FyberPlugin.AdFormat adFormat)
	{
		switch (adFormat) {
		case FyberPlugin.AdFormat.REWARDED_VIDEO:
            _ad = null;
            _status = VideoAdsStatus.Init;
            // With the status back at Init, a reserved Show calls PreCache again, so a pending
            // show keeps requesting until an ad arrives or CancelShow clears it.
            CheckReserved();
            OnUpdateIsReady(IsReady());
			break;
		default:
            break;
		}
        
        Debug.Log("FyberVideoAdsController: OnAdNotAvailable");
	}

	private void OnRequestFail(FyberPlugin.RequestError error)
	{
        _status = VideoAdsStatus.Init;
        CheckReserved();
        OnRequestFailed(0);
        Debug.Log("FyberVideoAdsController: OnRequestError: " + error.Description);
	}

	private void OnAdStarted(FyberPlugin.Ad ad)
	{
		Debug.Log("FyberVideoAdsController: OnAdStarted: " + ad.AdFormat);
        
		switch (ad.AdFormat) {
		case FyberPlugin.AdFormat.REWARDED_VIDEO:
            _ad = null;
            _status = VideoAdsStatus.Watching;
            OnShow();
            OnUpdateIsReady(IsReady());
			break;
		default:
			break;
		}
	}

	private void OnAdFinished(FyberPlugin.AdResult result)
	{
		Debug.Log("FyberVideoAdsController: rewarded video closed with result: " + result.Status + "and message: " + result.Message
           + " format: " + result.AdFormat);
            
		switch (result.AdFormat) {
		case FyberPlugin.AdFormat.REWARDED_VIDEO:
            OnClosed();
			// Only an OK status with the CLOSE_FINISHED message counts as watched. Any other
			// result resets the status to Init, replays reservations and reports OnFailed with 0.
			if (result.Status == FyberPlugin.AdStatus.OK && result.Message == "CLOSE_FINISHED") {
                // The status stays Watched, blocking new loads, until OnCurrencyResponse or
                // OnCurrencyErrorResponse resets it.
                _status = VideoAdsStatus.Watched;
                OnSuccess(1);
            } else {
                _status = VideoAdsStatus.Init;
                CheckReserved();
                OnFailed(0);
            }
			break;
		default:
			break;
		}
	}
	
	// Called when the virtual currency server returns a positive (success) response to the delta-of-coins request
    public void OnCurrencyResponse(FyberPlugin.VirtualCurrencyResponse response) {
		Debug.Log("FyberVideoAdsController: Delta of coins: " + response.DeltaOfCoins + ". Transaction ID: " + response.LatestTransactionId + ".\nCurreny ID: " + response.CurrencyId + ". Currency Name: " + response.CurrencyName);
        _status = VideoAdsStatus.Init;
        CheckReserved();
    }

    public void OnCurrencyErrorResponse(FyberPlugin.VirtualCurrencyErrorResponse vcsError) {
        Debug.Log(string.Format("FyberVideoAdsController: Delta of coins request failed.\nError Type: {0}\nError Code: {1}\nError Message: {2}", vcsError.Type, vcsError.Code, vcsError.Message));
        _status = VideoAdsStatus.Init;
        CheckReserved();
    }
}
