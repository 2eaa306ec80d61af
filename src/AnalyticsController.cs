using UnityEngine;
using System;

/// <summary>
/// Analytics制御
/// </summary>
public class AnalyticsController
{
    /// <summary>
    /// Enabled by default. When false, every send method returns without logging or sending.
    /// </summary>
    protected bool _enable = true;
    
    /// <summary>
    /// 有効無効.
    /// </summary>
    public bool Enable {
        set { _enable = value; }
        get { return _enable; }
    }
    
    public AnalyticsController()
	{
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public virtual void Init()
	{
		if (!_enable) {
			return;
		}
	}

    /// <summary>
    /// View ページ送信
    /// </summary>
    public virtual void SendView(string view) {
		if (!_enable) {
			return;
		}
        Debug.Log("AnalyticsController.SendView (" + view + ")"); 
    }

    /// <summary>
    /// Event ページ送信
    /// </summary>
    /// <param name="category">Category.</param>
    /// <param name="action">Action.</param>
    /// <param name="label">Label.</param>
    /// <param name="value">Value.</param>
    public virtual void SendEvent(string category, string action, string label, int value = 0) {
		if (!_enable) {
			return;
		}
        Debug.Log("AnalyticsController.SendEvent (" + category + ", " + action + ", " + label + ", " + value + ")"); 
    }
}
