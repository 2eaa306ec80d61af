// The tests' base: each test starts the program afresh through the example host, in a data folder
// of its own, and resets the engine and the game's singletons when it ends.
using System;
using System.IO;
using Example;
using UnityEngine;

namespace Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly string Data = Path.Combine(Path.GetTempPath(), "cubemaze-test-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			GameHost.Reset();
			Host.Echo = false;
			Application.persistentDataPath = Data;
		}

		/// <summary>Starts the program on a scene, as the README's start command does.</summary>
		protected void Start(string scene = "ModeScene", RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
		{
			GameHost.Start(platform, Data, scene);
		}

		/// <summary>Runs typed lines; fails when one of them reports a problem.</summary>
		protected void Run(params string[] lines)
		{
			foreach (var line in lines) {
				string said = GameHost.Run(line);
				if (said.Length > 0 && !line.StartsWith("look")) throw new InvalidOperationException(line + ": " + said);
			}
		}

		protected static GameObject Find(string name) { return Host.Find(name); }

		protected static bool Logged(string text) { return Host.Log.Exists(l => l.Contains(text)); }

		public void Dispose()
		{
			GameHost.Reset();
			Host.Echo = true;
			if (Directory.Exists(Data)) Directory.Delete(Data, true);
		}
	}
}
