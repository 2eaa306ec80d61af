/*
 * Base for rewarded video controllers: subclasses raise these callbacks from their ad SDK events,
 * and the base versions never report ready.
 */
using UnityEngine;
using System;

/// <summary>
/// Video広告コントローラ
/// </summary>
public class VideoAdsController : AdsController
{
    /// <summary>
    /// Each callback starts as an empty delegate, so subclasses can invoke it before anyone
    /// subscribes.
    /// </summary>
    public Action OnShow = delegate() {};
    public Action OnClosed = delegate() {};
    public Action<int> OnSuccess = delegate(int amount) {};
    public Action<int> OnFailed = delegate(int errorCode) {};
    public Action<int> OnRequestFailed = delegate(int errorCode) {};

    /// <summary>
    /// 広告データ更新
    /// </summary>
    public Action<bool> OnUpdateIsReady = delegate(bool isReady) {};
    
    public VideoAdsController() : base()
	{
	}

    public virtual bool IsReady() {
        return false;
    }

    public virtual void CancelShow() {
    }

    public virtual void PreCache() {
    }
}
