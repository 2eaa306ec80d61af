// Plain stand-in for the Google Analytics plug-in (SA.Analytics.Google): prints each hit.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Analytics.Google
{
	public enum HitType { SCREENVIEW, EVENT }

	public static class Manager
	{
		public static Client Client { get; private set; } = new Client();

		/// <summary>Every hit sent so far, as printed (for tests).</summary>
		public static readonly List<string> Sent = new List<string>();

		/// <summary>Back to the start: a fresh client and no hits sent.</summary>
		public static void Reset()
		{
			Client = new Client();
			Sent.Clear();
		}
	}

	/// <summary>Builds one hit at a time: CreateHit, the Set calls, then Send.</summary>
	public class Client
	{
		private HitType _type;
		private string _category, _action, _label;
		private int? _value;

		public void SendScreenHit(string screenName)
		{
			Print("screen " + screenName);
		}

		public void CreateHit(HitType type)
		{
			_type = type;
			_category = _action = _label = null;
			_value = null;
		}

		public void SetEventCategory(string category) { _category = category; }
		public void SetEventAction(string action) { _action = action; }
		public void SetEventLabel(string label) { _label = label; }
		public void SetEventValue(int value) { _value = value; }

		public void Send()
		{
			string line = _type == HitType.EVENT ? "event " + _category + " / " + _action + " / " + _label : _type.ToString();
			if (_value.HasValue)
				line += " = " + _value.Value;
			Print(line);
		}

		private static void Print(string line)
		{
			Manager.Sent.Add(line);
			Debug.Log("[Analytics] " + line);
		}
	}
}
