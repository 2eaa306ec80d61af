// Plain stand-in for the Fyber plug-in (FyberPlugin): rewarded videos load and play in simulated time.
using System;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat { REWARDED_VIDEO }

	public enum AdStatus { OK }

	/// <summary>Starting the SDK; also holds the stand-in's settings.</summary>
	public class Fyber
	{
		/// <summary>Set by tests or the host: false means no video is available (requests answer AdNotAvailable).</summary>
		public static bool HasFill = true;

		/// <summary>How long a request takes; a test may slow the network past the game's 15 s wait.</summary>
		public static float LoadSeconds = 1f;
		public const float VideoSeconds = 3f;
		public const float CurrencySeconds = 0.5f;

		public static bool IsStarted { get; private set; }

		private readonly string _appId;
		private string _token = string.Empty;

		private Fyber(string appId) { _appId = appId; }

		public static Fyber With(string appId) { return new Fyber(appId); }

		public Fyber WithSecurityToken(string token)
		{
			_token = token;
			return this;
		}

		public void Start()
		{
			IsStarted = true;
			Debug.Log("[Fyber] started (app " + _appId + (string.IsNullOrEmpty(_token) ? "" : ", with token") + ")");
		}

		/// <summary>Back to the start: not started, fill on, and FyberCallback.Reset().</summary>
		public static void Reset()
		{
			HasFill = true;
			LoadSeconds = 1f;
			IsStarted = false;
			FyberCallback.Reset();
		}
	}

	public static class FyberLogger
	{
		public static void EnableLogging(bool enable)
		{
			Debug.Log("[Fyber] logging " + (enable ? "on" : "off"));
		}
	}

	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;
		public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
#pragma warning disable 0414 // never raised: the stand-in's currency server always answers
		public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
#pragma warning restore 0414

		/// <summary>Removes every listener.</summary>
		public static void Reset()
		{
			AdAvailable = null;
			AdNotAvailable = null;
			RequestFail = null;
			AdStarted = null;
			AdFinished = null;
			VirtualCurrencySuccess = null;
			VirtualCurrencyError = null;
		}

		internal static void RaiseAdAvailable(Ad ad) { if (AdAvailable != null) AdAvailable(ad); }
		internal static void RaiseAdNotAvailable(AdFormat format) { if (AdNotAvailable != null) AdNotAvailable(format); }
		internal static void RaiseRequestFail(RequestError error) { if (RequestFail != null) RequestFail(error); }
		internal static void RaiseAdStarted(Ad ad) { if (AdStarted != null) AdStarted(ad); }
		internal static void RaiseAdFinished(AdResult result) { if (AdFinished != null) AdFinished(result); }
		internal static void RaiseCurrencySuccess(VirtualCurrencyResponse r) { if (VirtualCurrencySuccess != null) VirtualCurrencySuccess(r); }
	}

	/// <summary>An available ad; Start plays it once.</summary>
	public class Ad
	{
		public AdFormat AdFormat { get; private set; }

		private readonly VirtualCurrencyRequester _currency;
		private bool _started;

		public Ad(AdFormat format, VirtualCurrencyRequester currency)
		{
			AdFormat = format;
			_currency = currency;
		}

		public void Start()
		{
			if (_started) {
				Debug.Log("[Fyber] " + AdFormat + " already played");
				return;
			}
			_started = true;
			Debug.Log("[Fyber] " + AdFormat + " starting");
			// No video is shown here: the started, finished and currency callbacks simply follow
			// on later frames after fixed simulated delays.
			Host.Schedule(0f, () => {
				Debug.Log("[Fyber] " + AdFormat + " started");
				FyberCallback.RaiseAdStarted(this);
				Host.Schedule(Fyber.VideoSeconds, () => {
					Debug.Log("[Fyber] " + AdFormat + " finished: OK CLOSE_FINISHED");
					FyberCallback.RaiseAdFinished(new AdResult(AdStatus.OK, "CLOSE_FINISHED", AdFormat));
					if (_currency == null)
						return;
					Host.Schedule(Fyber.CurrencySeconds, () => {
						// The currency server is simulated: every finished video that has a
						// currency requester gives exactly one coin, with the same transaction id
						// and currency each time, where the SDK reports whatever its server
						// answers.
						VirtualCurrencyResponse r = new VirtualCurrencyResponse(1, "tx1", "coins", "Coins");
						Debug.Log("[Fyber] virtual currency: +1 coins (" + r.LatestTransactionId + ")");
						FyberCallback.RaiseCurrencySuccess(r);
					});
				});
			});
		}
	}

	public class AdResult
	{
		public AdStatus Status { get; private set; }
		public string Message { get; private set; }
		public AdFormat AdFormat { get; private set; }

		public AdResult(AdStatus status, string message, AdFormat format)
		{
			Status = status;
			Message = message;
			AdFormat = format;
		}
	}

	public class RequestError
	{
		public string Description { get; private set; }

		public RequestError(string description) { Description = description; }
	}

	public class VirtualCurrencyRequester
	{
		public static VirtualCurrencyRequester Create() { return new VirtualCurrencyRequester(); }

		/// <summary>
		/// The flag is ignored in this stub; in the SDK it decides whether the user is shown a
		/// notification of the reward.
		/// </summary>
		public VirtualCurrencyRequester NotifyUserOnReward(bool notify) { return this; }
	}

	/// <summary>Asks for a rewarded video: about a second later AdAvailable, AdNotAvailable (no fill) or RequestFail (not started).</summary>
	public class RewardedVideoRequester
	{
		private VirtualCurrencyRequester _currency;

		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }

		public RewardedVideoRequester WithVirtualCurrencyRequester(VirtualCurrencyRequester requester)
		{
			_currency = requester;
			return this;
		}

		public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { return this; }

		public void Request()
		{
			Debug.Log("[Fyber] rewarded video requested");
			VirtualCurrencyRequester currency = _currency;
			Host.Schedule(Fyber.LoadSeconds, () => {
				if (!Fyber.IsStarted) {
					Debug.Log("[Fyber] request failed: Fyber not started");
					FyberCallback.RaiseRequestFail(new RequestError("Fyber not started"));
				} else if (!Fyber.HasFill) {
					Debug.Log("[Fyber] rewarded video not available (no fill)");
					FyberCallback.RaiseAdNotAvailable(AdFormat.REWARDED_VIDEO);
				} else {
					Debug.Log("[Fyber] rewarded video available");
					FyberCallback.RaiseAdAvailable(new Ad(AdFormat.REWARDED_VIDEO, currency));
				}
			});
		}
	}

	public class VirtualCurrencyResponse
	{
		public double DeltaOfCoins { get; private set; }
		public string LatestTransactionId { get; private set; }
		public string CurrencyId { get; private set; }
		public string CurrencyName { get; private set; }

		public VirtualCurrencyResponse(double deltaOfCoins, string latestTransactionId, string currencyId, string currencyName)
		{
			DeltaOfCoins = deltaOfCoins;
			LatestTransactionId = latestTransactionId;
			CurrencyId = currencyId;
			CurrencyName = currencyName;
		}
	}

	public class VirtualCurrencyErrorResponse
	{
		/// <summary>
		/// Nothing sets these properties, so each reads null in this stub.
		/// </summary>
		public string Type { get; }
		public string Code { get; }
		public string Message { get; }
	}
}
