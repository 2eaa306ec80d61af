/*
 * Desktop debug video ad: it is always ready, and Show fires OnShow, OnClosed and OnSuccess(1) in
 * that order without checking Enable.
 */
using UnityEngine;

/// <summary>
/// Video広告(PC Debug用)コントローラ
/// </summary>
public class PcVideoAdsController : VideoAdsController
{
    public PcVideoAdsController() : base()
	{
	}
    
    public override bool IsReady()
    {
        return true;
    }

	public override bool Show()
	{
        OnShow();
        OnClosed();
        OnSuccess(1);
        return true;
	}
}
