using UnityEngine;

/// <summary>
/// Ads制御
/// </summary>
public class AdsController
{
    /// <summary>
    /// Enabled by default. When false, Init does nothing and Show returns false, and subclasses
    /// check this first.
    /// </summary>
    protected bool _enable = true;
    
    /// <summary>
    /// 有効無効.
    /// </summary>
    public bool Enable {
        set { _enable = value; }
        get { return _enable; }
    }

    public AdsController()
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
	/// Show this instance.
	/// </summary>
	public virtual bool Show()
	{
		if (!_enable) {
			return false;
		}

		return true;
	}
}
