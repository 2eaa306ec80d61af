// The host's part that Unity plays: it registers the game's scenes, starts the first one and turns
// typed lines into a player's input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static class GameHost
	{
		/// <summary>Clears the engine and the game's singletons, as a fresh start of the program would.</summary>
		public static void Reset()
		{
			Host.Reset();
			var flags = BindingFlags.Static | BindingFlags.NonPublic;
			typeof(Singleton<DataManager>).GetField("_instance", flags).SetValue(null, null);
			typeof(Singleton<SoundManager>).GetField("_instance", flags).SetValue(null, null);
			typeof(AdsManager).GetField("_instance", flags).SetValue(null, null);
			typeof(OSManager).GetField("_instance", flags).SetValue(null, null);
			typeof(PopupControl).GetField("_rootTf", flags).SetValue(null, null);
		}

		/// <summary>Registers the scenes by name: ModeScene, GameScene, every LevelSSSNNN, IconScene and AnimScene.</summary>
		public static void RegisterScenes()
		{
			Host.RegisterScene("ModeScene", ModeScene.Build);
			Host.RegisterScene("GameScene", GameScene.Build);
			Host.RegisterScene("Level*", LevelScene.Build);
			Host.RegisterScene("IconScene", ToolScenes.BuildIcon);
			Host.RegisterScene("AnimScene", ToolScenes.BuildAnim);
		}

		/// <summary>Starts the program: platform, data folder, then the first scene and its first frame.</summary>
		public static void Start(RuntimePlatform platform, string dataDir, string scene = "ModeScene")
		{
			Reset();
			Application.platform = platform;
			if (dataDir != null) Application.persistentDataPath = dataDir;
			RegisterScenes();
			Host.LoadScene(scene);
			Host.Step();
		}

		static bool Mobile {
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		/// <summary>Runs one typed line and returns what it prints (empty when it prints nothing).</summary>
		public static string Run(string line)
		{
			var w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return string.Empty;
			float F(int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }
			switch (w[0]) {
			case "wait":
				Host.Play(F(1));
				return string.Empty;
			case "tap":
				return Host.Tap(Host.Find(w[1])) ? string.Empty : w[1] + " can't be tapped";
			case "drag":
				return Host.Drag(Host.Find(w[1]), new Vector2(F(2), F(3))) ? string.Empty : w[1] + " can't be dragged";
			case "press":
			case "press2":
				var p = new Vector2(F(1), F(2));
				if (Mobile) {
					if (w[0] == "press2") Host.SetTouches(p, p + new Vector2(40, 0)); else Host.SetTouches(p);
				} else {
					Host.SetKey(KeyCode.LeftCommand, w[0] == "press2");
					Host.SetMouse(p, true);
				}
				return string.Empty;
			case "release":
				Host.SetTouches();
				Host.SetMouse(Input.mousePosition, false);
				Host.SetKey(KeyCode.LeftCommand, false);
				return string.Empty;
			case "key":
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				return string.Empty;
			case "enter":
			case "exit":
				var player = GameObject.FindWithTag("Player");
				var other = Host.Find(w[1]);
				if (player == null || other == null || other.GetComponent<Collider>() == null) return w[1] + " can't be touched";
				Host.Trigger(player.GetComponent<Collider>(), other.GetComponent<Collider>(), w[0] == "enter");
				return string.Empty;
			case "answer":
				return NativePopups.Answer(w[1]) ? string.Empty : "no popup takes " + w[1];
			case "look":
				return Look(w[1]);
			}
			return "unknown line: " + line;
		}

		/// <summary>What a player sees of an object: active, text, alpha, interactable, position, the animator's state and last triggers.</summary>
		public static string Look(string name)
		{
			var go = Host.Find(name);
			if (go == null) return name + ": not in the scene";
			var s = name + ": " + (go.activeInHierarchy ? "active" : "inactive");
			var text = go.GetComponent<Text>() ?? go.GetComponentInChildren<Text>();
			if (text != null) s += ", text \"" + text.text + "\"";
			float alpha = 1;
			for (var t = go.transform; t != null; t = t.parent) {
				var g = t.GetComponent<CanvasGroup>();
				if (g != null) alpha *= g.alpha;
			}
			s += ", alpha " + alpha.ToString("0.00", CultureInfo.InvariantCulture);
			var sel = go.GetComponent<Selectable>();
			if (sel != null) s += sel.IsInteractable() ? ", interactable" : ", not interactable";
			if (!Host.Reachable(go)) s += ", not reachable";
			s += ", position " + go.transform.position;
			var anim = go.GetComponent<Animator>();
			if (anim != null && anim.State != null) s += ", state " + anim.State;
			if (anim != null && anim.Triggers.Count > 0) s += ", triggers " + string.Join(" ", anim.Triggers.Skip(Math.Max(0, anim.Triggers.Count - 3)));
			return s;
		}
	}
}
