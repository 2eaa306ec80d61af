/*
 * Drives rewarded video ads through the GoogleMobileAd plugin and turns its events into
 * VideoAdsController callbacks. PreCache asks for a load only from the Init status, and the plugin
 * handlers then move _status along. A Show made before an ad is loaded is kept in _isShowReserved
 * and replayed by CheckReserved after the load or close event.
 */
using UnityEngine;

/// <summary>
/// Admob video 広告制御
/// </summary>
public class AdmobVideoAdsController : VideoAdsController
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
    /// Starts as Init, the enum's default value, so the first PreCache call is allowed to request a
    /// load.
    /// </summary>
    protected VideoAdsStatus _status;
    protected bool _isShowReserved;
    protected bool _isCacheReserved;

    public AdmobVideoAdsController() : base()
	{
	}

	public override void Init()
	{
		if (!_enable) {
			return;
		}
        
		base.Init();
      
        if (!GoogleMobileAd.IsInited) {
            GoogleMobileAd.Init();
        }

        // Each Init call that gets past the enable check adds these handlers again, so
        // AdsManager.Init calls it only once.
        GoogleMobileAd.OnRewarded += OnRewarded;
        GoogleMobileAd.OnRewardedVideoAdClosed += OnRewardedVideoAdClosed;
        GoogleMobileAd.OnRewardedVideoAdFailedToLoad += OnRewardedVideoAdFailedToLoad;
        GoogleMobileAd.OnRewardedVideoAdLeftApplication += OnRewardedVideoAdLeftApplication;
        GoogleMobileAd.OnRewardedVideoLoaded += OnRewardedVideoLoaded;
        GoogleMobileAd.OnRewardedVideoAdOpened += OnRewardedVideoAdOpened;
        GoogleMobileAd.OnRewardedVideoStarted += OnRewardedVideoStarted;
        
        Debug.Log("AdmobVideoAdsController: Init");
	}

	public override bool Show()
	{
        Debug.Log("AdmobVideoAdsController: Show");
        
        if (!base.Show()) {
            return false;
        }
        
        if (IsReady()) {
            Debug.Log("AdmobVideoAdsController: in");
            GoogleMobileAd.ShowRewardedVideo();
            _isShowReserved = false;
            return true;
        } else {
            // Returns false but remembers the request; when OnRewardedVideoLoaded fires,
            // CheckReserved calls Show and the ad plays with no second call from the caller.
            _isShowReserved = true;
            PreCache();
        }

	    return false;
	}

    public override bool IsReady() {
        Debug.Log("AdmobVideoAdsController: IsReady (" + GoogleMobileAd.IsRewardedVideoReady + ")");
        return GoogleMobileAd.IsRewardedVideoReady;
    }
	
	public override void CancelShow()
	{
        _isShowReserved = false;
	}
	
	public override void PreCache()
	{
        // Only the Init status starts a load. PreCaching, Ready and Watching ignore the call, so a
        // second request is not stacked on a pending one, and Watched defers it through
        // _isCacheReserved.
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
        
        GoogleMobileAd.LoadRewardedVideo();
        _status = VideoAdsStatus.PreCaching;
        Debug.Log("AdmobVideoAdsController: PreCache");
    }
    
    /// <summary>
    /// A pending cache request wins over a pending show; the show then waits for the CheckReserved
    /// call that follows the new load.
    /// </summary>
    protected void CheckReserved() {
        if (_isCacheReserved) {
            PreCache();
        } else if (_isShowReserved) {
            Show();
        }
    }
    
    private void OnRewarded(string id, int amount) {
        Debug.Log("AdmobVideoAdsController: OnRewarded (" + id + ", " + amount + ")");
        // The plugin's amount is only logged; subscribers always receive 1.
        OnSuccess(1);
    }

    private void OnRewardedVideoAdClosed() {
        Debug.Log("AdmobVideoAdsController: OnRewardedVideoAdClosed");
        OnClosed();
        // Status returns to Init before CheckReserved so that a reserved PreCache or Show can
        // start a new load.
        _status = VideoAdsStatus.Init;
        CheckReserved();
    }

    private void OnRewardedVideoAdLeftApplication() {
        Debug.Log("AdmobVideoAdsController: OnRewardedVideoAdLeftApplication");
    }

    private void OnRewardedVideoLoaded() {
        Debug.Log("AdmobVideoAdsController: OnRewardedVideoLoaded");
        _status = VideoAdsStatus.Ready;
        CheckReserved();
        OnUpdateIsReady(IsReady());
    }

    private void OnRewardedVideoAdFailedToLoad(int errorCode) {
        Debug.Log("AdmobVideoAdsController: OnRewardedVideoAdFailedToLoad (" + errorCode + ")");
        // This handler does not call CheckReserved, so a reserved Show stays pending until another
        // load completes. The plugin's error code is only logged, and 0 is passed on.
        _status = VideoAdsStatus.Init;
        OnUpdateIsReady(IsReady());
        OnRequestFailed(0);
    }

    private void OnRewardedVideoAdOpened() {
        Debug.Log("AdmobVideoAdsController: OnRewardedVideoAdOpened");
    }

    private void OnRewardedVideoStarted() {
        Debug.Log("AdmobVideoAdsController: OnRewardedVideoStarted");
        _status = VideoAdsStatus.Watching;
        OnShow();
        OnUpdateIsReady(IsReady());
    }
}
