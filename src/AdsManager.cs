using UnityEngine;

/// <summary>
/// 広告表示を行うマネージャークラス
/// </summary>
public class AdsManager
{
    protected IntersAdsController _intersAdsCtl;
    protected VideoAdsController _videoAdsCtl;
    protected AnalyticsController _analyticsCtl;
    protected bool _isInited = false;

    /// <summary>
    /// With a private constructor, only the nested platform classes below can derive from it, and
    /// only Instance creates one.
    /// </summary>
    private AdsManager() { }
    private static AdsManager _instance = null;


    /// <summary>
    /// インタースの広告表示の制御コントローラ
    /// </summary>
	public IntersAdsController Inters { get { return _intersAdsCtl; } }

    /// <summary>
    /// 動画の広告表示の制御コントローラ
    /// </summary>
    public VideoAdsController Video { get { return _videoAdsCtl; } }

    /// <summary>
    /// アクセス解析の制御コントローラ
    /// </summary>
    public AnalyticsController Analytics { get { return _analyticsCtl; } }


    /// <summary>
    /// シングルトンにするためにインスタンス化する
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            // The instance is created on first access and kept for the session. Any platform other
            // than iOS and Android, the editor included, gets the PC set.
            if (_instance == null)
            {
                switch (Application.platform)
                {
                case RuntimePlatform.IPhonePlayer:
                    _instance = new IosAdsManager();
                    break;
                case RuntimePlatform.Android:
                    _instance = new AndroidAdsManager();
                    break;
                default:
                    _instance = new PcAdsManager();
                    break;
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        // Instance does not call Init, so it has to be called separately. A null controller is
        // skipped. Only the first call starts the controllers, since each start adds their
        // handlers again.
        if (_isInited)
        {
            return;
        }
        _isInited = true;
        if (_intersAdsCtl != null)
        {
            _intersAdsCtl.Init();
        }
        if (_videoAdsCtl != null)
        {
            _videoAdsCtl.Init();
        }
        if (_analyticsCtl != null)
        {
            _analyticsCtl.Init();
        }
    }


    /// <summary>
    /// IOS用のAdsManager
    /// </summary>
    protected class IosAdsManager : AdsManager
    {
        public IosAdsManager()
        {
            _intersAdsCtl = new AdmobIntersAdsController();
            // Only iOS uses Fyber for video. Android uses AdMob for both interstitials and video.
            _videoAdsCtl = new FyberVideoAdsController("YOUR_FYBER_APP_ID", "YOUR_FYBER_SECURITY_TOKEN");
            _analyticsCtl = new GoogleAnalyticsController();
        }
    }

    /// <summary>
    /// Android用のAdsManager
    /// </summary>
    protected class AndroidAdsManager : AdsManager
    {
        public AndroidAdsManager()
        {
            _intersAdsCtl = new AdmobIntersAdsController();
            _videoAdsCtl = new AdmobVideoAdsController();
            _analyticsCtl = new GoogleAnalyticsController();
        }
    }

    /// <summary>
    /// PC用のAdsManager
    /// </summary>
    protected class PcAdsManager : AdsManager
    {
        public PcAdsManager()
        {
            _intersAdsCtl = new PcIntersAdsController();
            _videoAdsCtl = new PcVideoAdsController();
            _analyticsCtl = new AnalyticsController();
        }
    }
}
