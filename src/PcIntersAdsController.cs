/*
 * Desktop debug interstitial: Show fires OnShow then OnClosed at once and returns true, without
 * checking Enable.
 */
using UnityEngine;

/// <summary>
/// Interstitial広告(PC Debug用)コントローラ
/// </summary>
public class PcIntersAdsController : IntersAdsController
{
    public PcIntersAdsController() : base()
	{
	}
    
	public override bool Show()
	{
        OnShow();
        OnClosed();
        return true;
	}
}
