/*
 * Gives the game one entry point to native share, dialog, haptic and receipt-check features.
 * Instance creates a single object on first use, picking the iOS or Android subclass by
 * Application.platform and the base class on other platforms. In the base class the dialog,
 * preloader and feedback calls do nothing, and ShowShare only logs. Each subclass keeps one
 * callback per dialog kind, stores it when the dialog opens and calls it from the close handler
 * with the native result mapped to DialogResult.
 */
using UnityEngine;
using UnityEngine.Purchasing.Security;
using System;

public class OSManager{
	public enum DialogResult
	{
		YES,
		NO,
		RATED,
		REMIND,
		DECLINED,
		CLOSED,
	}
	
	/// <summary>
	/// The private constructor limits creation to this class and its nested subclasses, which
	/// Instance uses.
	/// </summary>
	private OSManager(){}
	private static OSManager _instance = null;
	public static OSManager Instance{
		get{
			// Created once; later calls return the same object whatever the platform.
			if (_instance == null) {
				switch(Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					_instance = new IosOSManager();
					break;
				case RuntimePlatform.Android:
					_instance = new AndroidOSManager();
					break;
				default:
					_instance = new OSManager();
					break;
				}
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Callers hold an OSManager reference, so the "" default for imagePath applies even though the
	/// overrides declare none.
	/// </summary>
	public virtual void ShowShare(string msg, string imagePath="")
	{
		Debug.Log("OSManager.ShowShare: "+ msg +"\n"+imagePath);
	}
	
	public virtual void ShowDialog(string title, string message, string yes, string no, Action<DialogResult> action)
	{
	}

	public virtual void ShowRateDialog(string msg, string rate, string remind, string declined, Action<DialogResult> action)
	{
	}

	public virtual void ShowMessage(string title, string msg, string ok, Action<DialogResult> action = null)
	{
	}

	public virtual void ShowPreloader()
	{
	}

	public virtual void HidePreloader()
	{
	}

	public virtual void RunFeedback(FeedbackType type)
	{

	}

	/// <summary>
	/// Shared by every platform because no subclass overrides it. The validator is built from the
	/// GooglePlayTangle and AppleTangle data plus the bundle identifier.
	/// </summary>
	public virtual bool ValidateReceipt(string receipt)
	{
		bool ret = true;
		CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
		try {
			// Returns true unless Validate throws IAPSecurityException; other exception types are
			// not caught here and reach the caller.
			IPurchaseReceipt[] result = validator.Validate(receipt);
			
			// For informational purposes, we list the receipt(s)
			Debug.Log("Receipt is valid. Contents:");
			// Logs the product ID, purchase date and transaction ID of every receipt found.
			foreach (IPurchaseReceipt productReceipt in result) {
				Debug.Log("recept result: " + productReceipt.productID + ", " + productReceipt.purchaseDate + ", " + productReceipt.transactionID);
			}
		} catch (IAPSecurityException) {
			Debug.Log ("Invalid receipt, not unlocking content");
			ret = false;
		}
		
		
		if (ret) {
			Debug.Log("★レシート検証に成功しました。");
		} else {
			Debug.Log("★レシート検証に失敗しました。");
		}
		
		return ret;
	}
	
	protected class IosOSManager : OSManager
	{
		/// <summary>
		/// No-op defaults, so a close event never calls a null delegate.
		/// </summary>
		protected System.Action<DialogResult> _dialogAct = (DialogResult result)=>{return;};
		protected System.Action<DialogResult> _rateDialogAct = (DialogResult result)=>{return;};
		protected System.Action<DialogResult> _msgAct = (DialogResult result)=>{return;};

		public override void ShowShare(string msg, string imagePath)
		{
			base.ShowShare(msg, imagePath);
			
			// The base call logs the share before the native share sheet opens; the second
			// argument is passed as empty.
			SocialConnector.SocialConnector.Share (msg, string.Empty, imagePath);
		}
		
		public override void ShowDialog(string title, string msg, string yes, string no, System.Action<DialogResult> action)
		{
			// A null action is replaced with a no-op. A second dialog opened before the first
			// closes replaces this callback, so both results go to the newer one.
			_dialogAct = action != null ? action : (DialogResult result)=>{return;};

			IOSDialog dialog = IOSDialog.Create(title, msg, yes, no);
			dialog.OnComplete += OnDialogClose;
		}

		public override void ShowRateDialog(string msg, string rate, string remind, string declined, System.Action<DialogResult> action)
		{
			_rateDialogAct = action != null ? action : (DialogResult result)=>{return;};

			// The title is passed as empty, so only the message and the three button labels
			// appear.
			IOSRateUsPopUp popup = IOSRateUsPopUp.Create(string.Empty, msg, rate, remind, declined);
			popup.OnComplete += OnRateDialogClose;
		}

		public override void ShowMessage(string title, string msg, string ok, System.Action<DialogResult> action = null)
		{
			_msgAct = action != null ? action : (DialogResult result)=>{return;};

			IOSMessage popup = IOSMessage.Create(title, msg, ok);
			popup.OnComplete += OnMessageClose;
		}

		/// <summary>
		/// Any native result not listed, such as a close, maps to CLOSED.
		/// </summary>
		protected DialogResult GetDialogResult(IOSDialogResult result)
		{
			switch(result) {
			case IOSDialogResult.YES:
				return DialogResult.YES;
			case IOSDialogResult.NO:
				return DialogResult.NO;
			case IOSDialogResult.RATED:
				return DialogResult.RATED;
			case IOSDialogResult.REMIND:
				return DialogResult.REMIND;
			case IOSDialogResult.DECLINED:
				return DialogResult.DECLINED;
			}
			
			return DialogResult.CLOSED;
		}

		private void OnDialogClose(IOSDialogResult result)
		{
			if (_dialogAct != null) {
				DialogResult dr = GetDialogResult(result);
				_dialogAct(dr);
			}
		}

		private void OnRateDialogClose(IOSDialogResult result)
		{
			if (_rateDialogAct != null) {
				DialogResult dr = GetDialogResult(result);
				_rateDialogAct(dr);
			}
		}

		/// <summary>
		/// A message box has only one button, so its callback always receives CLOSED.
		/// </summary>
		private void OnMessageClose()
		{
			if (_msgAct != null) {
				_msgAct(DialogResult.CLOSED);
			}
		}

		public override void RunFeedback(FeedbackType type)
		{
			// Only iOS forwards haptics; the Android class keeps the base no-op.
			NativePlugin.RunFeedback(type);
		}
	}
	
	protected class AndroidOSManager : OSManager
	{
		protected System.Action<DialogResult> _dialogAct = (DialogResult result)=>{return;};
		protected System.Action<DialogResult> _rateDialogAct = (DialogResult result)=>{return;};
		protected System.Action<DialogResult> _msgAct = (DialogResult result)=>{return;};

		public override void ShowShare(string msg, string imagePath)
		{
			base.ShowShare(msg, imagePath);
			
			SocialConnector.SocialConnector.Share (msg, string.Empty, imagePath);
		}
		
		public override void ShowDialog(string title, string msg, string yes, string no, System.Action<DialogResult> action)
		{
			// Unlike the iOS class, a null action is stored as is; OnDialogClose then skips the
			// call.
			_dialogAct = action;
			
			AndroidDialog popup = AndroidDialog.Create(title, msg, yes, no);
			popup.ActionComplete += OnDialogClose;
		}

		public override void ShowRateDialog(string msg, string rate, string remind, string declined, System.Action<DialogResult> action)
		{
			_rateDialogAct = action != null ? action : (DialogResult result)=>{return;};

			// Both the title and the third text argument are passed as empty.
			AndroidRateUsPopUp popup = AndroidRateUsPopUp.Create(string.Empty, msg, string.Empty, rate, remind, declined);
			popup.ActionComplete += OnRateDialogClose;
		}

		public override void ShowMessage(string title, string msg, string ok, System.Action<DialogResult> action)
		{
			// A null action is stored as is; OnMessageClose checks for null before calling it.
			_msgAct = action;

			AndroidMessage popup = AndroidMessage.Create(title, msg, ok);
			popup.ActionComplete += OnMessageClose;
		}

		protected DialogResult GetDialogResult(AndroidDialogResult result)
		{
			switch(result) {
			case AndroidDialogResult.YES:
				return DialogResult.YES;
			case AndroidDialogResult.NO:
				return DialogResult.NO;
			case AndroidDialogResult.RATED:
				return DialogResult.RATED;
			case AndroidDialogResult.REMIND:
				return DialogResult.REMIND;
			case AndroidDialogResult.DECLINED:
				return DialogResult.DECLINED;
			case AndroidDialogResult.CLOSED:
				return DialogResult.CLOSED;
			}
			
			return DialogResult.CLOSED;
		}
		
		private void OnDialogClose(AndroidDialogResult result)
		{
			if (_dialogAct != null) {
				DialogResult dr = GetDialogResult(result);
				_dialogAct(dr);
			}
		}
		
		private void OnRateDialogClose(AndroidDialogResult result)
		{
			if (_rateDialogAct != null) {
				DialogResult dr = GetDialogResult(result);
				_rateDialogAct(dr);
			}
		}

		/// <summary>
		/// The Android message close carries a result, which is mapped like any dialog result
		/// rather than fixed to CLOSED.
		/// </summary>
		private void OnMessageClose(AndroidDialogResult result)
		{
			if (_msgAct != null) {
				DialogResult dr = GetDialogResult(result);
				_msgAct(dr);
			}
		}
	}
}
