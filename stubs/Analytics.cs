// Plain stand-in for the Google Analytics plug-in (SA.Analytics.Google): prints each hit.
using UnityEngine;

namespace SA.Analytics.Google
{
	public enum HitType { EVENT }

	public static class Manager
	{
		public static Client Client { get; private set; } = new Client();
	}

	/// <summary>Builds one hit at a time: CreateHit, the Set calls, then Send.</summary>
	public class Client
	{
		private string _category, _action, _label;
		private int? _value;

		public void SendScreenHit(string screenName)
		{
			Print("screen " + screenName);
		}

		public void CreateHit(HitType type)
		{
			_category = _action = _label = null;
			_value = null;
		}

		public void SetEventCategory(string category) { _category = category; }
		public void SetEventAction(string action) { _action = action; }
		public void SetEventLabel(string label) { _label = label; }
		public void SetEventValue(int value) { _value = value; }

		public void Send()
		{
			string line = "event " + _category + " / " + _action + " / " + _label;
			if (_value.HasValue)
				line += " = " + _value.Value;
			Print(line);
		}

		private static void Print(string line)
		{
			Debug.Log("[Analytics] " + line);
		}
	}
}
