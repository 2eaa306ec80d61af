// Plain stand-in for the native popup, share and haptics plug-ins: popups print and wait for the host's answer.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum IOSDialogResult { YES, NO, RATED, REMIND, DECLINED, CLOSED }

public enum AndroidDialogResult { YES, NO, RATED, REMIND, DECLINED, CLOSED }

public enum FeedbackType { Light, Medium, Heavy }

/// <summary>
/// The host's surface: the open popups, newest last. A popup stays open until the host answers it.
/// </summary>
public static class NativePopups
{
	private static readonly List<NativePopup> _open = new List<NativePopup>();

	public static int OpenCount { get { return _open.Count; } }

	/// <summary>A one-line description of the newest open popup, or null.</summary>
	public static string Newest { get { return _open.Count == 0 ? null : _open[_open.Count - 1].Description; } }

	/// <summary>
	/// Closes the newest open popup with the result named (YES, NO, RATED, REMIND, DECLINED, CLOSED;
	/// a message's single button takes any name) and raises its event. False if none is open or the
	/// popup has no such result.
	/// </summary>
	public static bool Answer(string result)
	{
		if (_open.Count == 0) {
			Debug.Log("[Popup] no popup open to answer " + result);
			return false;
		}
		NativePopup popup = _open[_open.Count - 1];
		string name = (result ?? string.Empty).Trim().ToUpperInvariant();
		if (!popup.Accepts(name)) {
			Debug.Log("[Popup] " + result + " is not an answer of " + popup.Description);
			return false;
		}
		_open.RemoveAt(_open.Count - 1);
		Debug.Log("[Popup] answered " + name + ": " + popup.Description);
		popup.Close(name);
		return true;
	}

	/// <summary>Drops every open popup without raising anything.</summary>
	public static void Reset()
	{
		_open.Clear();
	}

	internal static void Open(NativePopup popup)
	{
		_open.Add(popup);
		Debug.Log("[Popup] open: " + popup.Description);
	}
}

/// <summary>Common part of the popups: a description and the result names it takes.</summary>
public abstract class NativePopup
{
	public string Description { get; protected set; }

	protected string[] Results;

	// A null Results means a single button that takes any answer.
	internal bool Accepts(string name)
	{
		return Results == null || Array.IndexOf(Results, name) >= 0;
	}

	internal abstract void Close(string name);

	protected static string Describe(string kind, string title, string message, params string[] buttons)
	{
		return kind + " \"" + title + "\" \"" + message + "\" [" + string.Join("] [", buttons) + "]";
	}
}

public class IOSDialog : NativePopup
{
	public event Action<IOSDialogResult> OnComplete;

	public static IOSDialog Create(string title, string message, string yes, string no)
	{
		IOSDialog d = new IOSDialog();
		d.Results = new[] { "YES", "NO" };
		d.Description = Describe("iOS dialog", title, message, "YES: " + yes, "NO: " + no);
		NativePopups.Open(d);
		return d;
	}

	internal override void Close(string name)
	{
		if (OnComplete != null) OnComplete((IOSDialogResult)Enum.Parse(typeof(IOSDialogResult), name));
	}
}

public class IOSRateUsPopUp : NativePopup
{
	public event Action<IOSDialogResult> OnComplete;

	public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined)
	{
		IOSRateUsPopUp p = new IOSRateUsPopUp();
		p.Results = new[] { "RATED", "REMIND", "DECLINED" };
		p.Description = Describe("iOS rate popup", title, message, "RATED: " + rate, "REMIND: " + remind, "DECLINED: " + declined);
		NativePopups.Open(p);
		return p;
	}

	internal override void Close(string name)
	{
		if (OnComplete != null) OnComplete((IOSDialogResult)Enum.Parse(typeof(IOSDialogResult), name));
	}
}

public class IOSMessage : NativePopup
{
	public event Action OnComplete;

	public static IOSMessage Create(string title, string message, string ok)
	{
		IOSMessage m = new IOSMessage();
		m.Description = Describe("iOS message", title, message, "OK: " + ok);
		NativePopups.Open(m);
		return m;
	}

	internal override void Close(string name)
	{
		if (OnComplete != null) OnComplete();
	}
}

public class AndroidDialog : NativePopup
{
	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		AndroidDialog d = new AndroidDialog();
		d.Results = new[] { "YES", "NO", "CLOSED" };
		d.Description = Describe("Android dialog", title, message, "YES: " + yes, "NO: " + no);
		NativePopups.Open(d);
		return d;
	}

	internal override void Close(string name)
	{
		if (ActionComplete != null) ActionComplete((AndroidDialogResult)Enum.Parse(typeof(AndroidDialogResult), name));
	}
}

public class AndroidRateUsPopUp : NativePopup
{
	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidRateUsPopUp Create(string title, string message, string url, string rate, string remind, string declined)
	{
		AndroidRateUsPopUp p = new AndroidRateUsPopUp();
		p.Results = new[] { "RATED", "REMIND", "DECLINED", "CLOSED" };
		p.Description = Describe("Android rate popup", title, message, "RATED: " + rate, "REMIND: " + remind, "DECLINED: " + declined)
			+ (string.IsNullOrEmpty(url) ? "" : " " + url);
		NativePopups.Open(p);
		return p;
	}

	internal override void Close(string name)
	{
		if (ActionComplete != null) ActionComplete((AndroidDialogResult)Enum.Parse(typeof(AndroidDialogResult), name));
	}
}

public class AndroidMessage : NativePopup
{
	public event Action<AndroidDialogResult> ActionComplete;

	public static AndroidMessage Create(string title, string message, string ok)
	{
		AndroidMessage m = new AndroidMessage();
		m.Description = Describe("Android message", title, message, "OK: " + ok);
		NativePopups.Open(m);
		return m;
	}

	// Its single button closes it whatever the answer's name.
	internal override void Close(string name)
	{
		if (ActionComplete != null) ActionComplete(AndroidDialogResult.CLOSED);
	}
}

public static class NativePlugin
{
	public static void RunFeedback(FeedbackType type)
	{
		Debug.Log("[Haptics] feedback " + type);
	}
}

namespace SocialConnector
{
	public static class SocialConnector
	{
		public static void Share(string text, string url, string imagePath)
		{
			Debug.Log("[Share] text: " + text + " | url: " + url + " | image: " + imagePath);
		}
	}
}
