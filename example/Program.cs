// The example host: starts the game as Unity would and reads a player's typed lines from standard
// input until its end or until the game quits.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var platform = RuntimePlatform.LinuxPlayer;
			string data = null, scene = "ModeScene";
			for (int i = 0; i + 1 < args.Length; i += 2) {
				switch (args[i]) {
				case "--platform": platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]); break;
				case "--data": data = args[i + 1]; break;
				case "--scene": scene = args[i + 1]; break;
				default: Console.Error.WriteLine("usage: [--platform LinuxPlayer|Android|IPhonePlayer] [--data DIR] [--scene NAME]"); return 2;
				}
			}
			GameHost.Start(platform, data, scene);
			string line;
			while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
				Console.WriteLine("> " + line);
				string said = GameHost.Run(line);
				if (said.Length > 0) Console.WriteLine(said);
			}
			return 0;
		}
	}
}
