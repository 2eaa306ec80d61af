/*
 * Interstitial ad base with show and close callbacks, empty by default so they can be invoked with
 * no subscriber.
 */
using UnityEngine;
using System;

/// <summary>
/// Interstitial広告コントローラ
/// </summary>
public class IntersAdsController : AdsController
{
    public Action OnShow = delegate() {};
    public Action OnClosed = delegate() {};
}
