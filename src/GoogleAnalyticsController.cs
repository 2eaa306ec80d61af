/*
 * Sends screen views and events to Google Analytics through the SA client, after logging them
 * through the base class.
 */
using UnityEngine;
using System;

/// <summary>
/// Google Analytics制御
/// </summary>
public class GoogleAnalyticsController : AnalyticsController
{
    public GoogleAnalyticsController() : base()
	{
	}

	public override void Init()
	{
		if (!_enable) {
			return;
		}
        
		base.Init();
	}

    /// <summary>
	/// View ページ送信
	/// </summary>
    public override void SendView(string view) {
		if (!_enable) {
			return;
		}
        
        base.SendView(view);
        SA.Analytics.Google.Manager.Client.SendScreenHit(view);
    }

    /// <summary>
	/// Event ページ送信
	/// </summary>
    /// <param name="category">Category.</param>
    /// <param name="action">Action.</param>
    /// <param name="label">Label.</param>
    /// <param name="value">Value.</param>
    public override void SendEvent(string category, string action, string label, int value = 0) {
		if (!_enable) {
			return;
		}
        
        // The base log always shows 0 as the value; the real value is used only below.
        base.SendEvent(category, action, label, 0);
        
        // Hit fields are set on the client between CreateHit and Send, so this order must be kept.
        SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.EVENT);
        SA.Analytics.Google.Manager.Client.SetEventCategory(category);
        SA.Analytics.Google.Manager.Client.SetEventAction(action);
        SA.Analytics.Google.Manager.Client.SetEventLabel(label);
        
        // A value of 0 is not sent, so an event with value 0 looks the same as one with no value.
        if (value != 0) {
            SA.Analytics.Google.Manager.Client.SetEventValue(value);
        }
        
        SA.Analytics.Google.Manager.Client.Send();
    }
}
