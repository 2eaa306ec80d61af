// Plain stand-ins for the Unity engine's other parts, each doing its work in the simplest way:
// time, input, screen, application, logging, camera, renderers and materials (no drawing),
// animators (they keep what they are told), audio clips, textures (blank, but real PNGs),
// Resources, physics parts (no collision) and the immediate-mode GUI button.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }

	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow, LeftShift, LeftControl, LeftAlt, LeftCommand, Mouse0 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Time
	{
		internal static long _frame;
		/// <summary>
		/// Always one sixtieth of a second, unlike Unity, which reports the real length of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static double timeAsDouble { get { return _frame / 60.0; } }
		public static float time { get { return (float)timeAsDouble; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			Host.Log.Add(s);
			if (Host.Echo) Console.WriteLine(s);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable fields with a fixed portrait size, unlike Unity, where width and height are
		/// read-only and give the real window size.
		/// </summary>
		public static int width = 750;
		public static int height = 1334;
	}

	public static class Application
	{
		/// <summary>
		/// A settable field, unlike Unity's read-only property for the platform actually running.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		static string _data;
		/// <summary>
		/// Settable here, defaulting to a data folder under the working directory, created on each
		/// read; Unity's is read-only.
		/// </summary>
		public static string persistentDataPath {
			get { Directory.CreateDirectory(_data ?? (_data = Path.GetFullPath("data"))); return _data; }
			set { _data = Path.GetFullPath(value); }
		}
		/// <summary>
		/// The same folder as persistentDataPath, unlike Unity, where the two paths differ.
		/// </summary>
		public static string dataPath { get { return persistentDataPath; } }
		public static string bundleIdentifier = "com.example.cubicMaze";

		/// <summary>
		/// Opens nothing, only logs, unlike Unity; Quit likewise just logs and flags the host
		/// instead of closing the player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
		public static void Quit() { Debug.Log("[Application] Quit"); Host.QuitRequested = true; }

		/// <summary>There is no renderer: the screenshot is a blank PNG of the screen's size.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
			Debug.Log("[Application] CaptureScreenshot " + path);
		}

		internal static void Reset() { platform = RuntimePlatform.LinuxPlayer; }
	}

	public static class Input
	{
		static Touch[] _touches = new Touch[0];
		static Vector2 _mouse;
		static bool _mouseHeld, _mouseUpThisFrame;
		static Vector2 _mouseDownAt;
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

		public static Touch[] touches { get { return _touches; } }
		public static Vector3 mousePosition { get { return _mouse; } }
		/// <summary>
		/// Only button 0 is ever reported held, unlike Unity, which tracks the other mouse buttons
		/// too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && _mouseHeld; }
		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		internal static bool MouseUpThisFrame { get { return _mouseUpThisFrame; } }
		internal static Vector2 MouseDownAt { get { return _mouseDownAt; } }

		internal static void SetTouches(Vector2[] positions)
		{
			var old = _touches;
			// A finger that is lifted simply drops out of the array, with no Ended phase, unlike
			// Unity, which reports Ended for one frame.
			_touches = positions.Select((p, i) => new Touch {
				fingerId = i,
				position = p,
				deltaPosition = i < old.Length ? p - old[i].position : Vector2.zero,
				phase = i < old.Length ? (p == old[i].position ? TouchPhase.Stationary : TouchPhase.Moved) : TouchPhase.Began,
			}).ToArray();
			// As Unity's default touch-to-mouse simulation: the first finger is the mouse.
			if (_touches.Length > 0) SetMouse(_touches[0].position, true); else if (old.Length > 0) SetMouse(old[0].position, false);
		}

		internal static void SetMouse(Vector2 position, bool held)
		{
			if (held && !_mouseHeld) _mouseDownAt = position;
			if (!held && _mouseHeld) _mouseUpThisFrame = true;
			_mouse = position;
			_mouseHeld = held;
		}

		internal static void SetKey(KeyCode key, bool held) { if (held) _held.Add(key); else _held.Remove(key); }
		internal static void PressKey(KeyCode key) { _down.Add(key); }

		internal static void EndFrame()
		{
			_down.Clear();
			_mouseUpThisFrame = false;
			for (int i = 0; i < _touches.Length; i++) {
				_touches[i].phase = TouchPhase.Stationary;
				_touches[i].deltaPosition = Vector2.zero;
			}
		}

		internal static void Reset()
		{
			_touches = new Touch[0];
			_mouseHeld = _mouseUpThisFrame = false;
			_held.Clear();
			_down.Clear();
		}
	}

	public static class GUI
	{
		internal static bool _phase;

		/// <summary>True in OnGUI when the mouse was pressed and released inside the rect (GUI space: y from the top).</summary>
		public static bool Button(Rect position, string text)
		{
			if (!_phase || !Input.MouseUpThisFrame) return false;
			Vector2 up = Input.mousePosition, down = Input.MouseDownAt;
			up.y = Screen.height - up.y;
			down.y = Screen.height - down.y;
			return position.Contains(up) && position.Contains(down);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		public static Camera main {
			get {
				return Host.Objects().Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		/// <summary>Orthographic projection: (0,0) is the bottom left of the view and (1,1) its top right.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(l.x / (2f * orthographicSize * aspect) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		public Vector2 mainTextureScale = Vector2.one;

		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			foreach (var kv in source._colors) _colors[kv.Key] = kv.Value;
			foreach (var kv in source._floats) _floats[kv.Key] = kv.Value;
			foreach (var kv in source._textures) _textures[kv.Key] = kv.Value;
			mainTextureScale = source.mainTextureScale;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string n, Color c) { _colors[n] = c; }
		public Color GetColor(string n) { return _colors.TryGetValue(n, out var c) ? c : Color.white; }
		public void SetFloat(string n, float v) { _floats[n] = v; }
		public float GetFloat(string n) { return _floats.TryGetValue(n, out var v) ? v : 0f; }
		public void SetTexture(string n, Texture t) { _textures[n] = t; }
		public Texture GetTexture(string n) { return _textures.TryGetValue(n, out var t) ? t : null; }
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	/// <summary>Nothing is drawn: a renderer is "visible" while it is enabled on an active object.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material _instance;

		public Material material {
			get { return _instance ?? (_instance = new Material(sharedMaterial ?? new Material(name))); }
			set { _instance = value; }
		}
		internal override void OnCloned() { _instance = null; }
	}

	/// <summary>Keeps what it is told: triggers (pending and in order), floats, state and speed.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		[NonSerialized] public readonly List<string> Triggers = new List<string>();
		[NonSerialized] readonly HashSet<string> _pending = new HashSet<string>();
		[NonSerialized] readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		public string State { get; private set; }

		public void SetTrigger(string n) { _pending.Add(n); Triggers.Add(n); }
		public void ResetTrigger(string n) { _pending.Remove(n); }
		public void SetFloat(string n, float v) { _floats[n] = v; }
		public float GetFloat(string n) { return _floats.TryGetValue(n, out var v) ? v : 0f; }
		/// <summary>
		/// Only records the state name; layer and normalizedTime are ignored and nothing animates.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { State = stateName; }
	}

	public class AudioClip : Object
	{
		public int samples;
		public int frequency = 44100;
		public int channels = 1;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	/// <summary>There is no renderer, so its pixels stay blank; EncodeToPNG writes a real PNG of them.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// format and mipChain are ignored; ReadPixels and Apply below do nothing, unlike Unity,
		/// which copies screen pixels and uploads them.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
				var row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, width);
			BigEndian(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (var b in head.Skip(4).Concat(data)) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public static class Resources
	{
		/// <summary>The folder that Resources.Load reads: the game's Resources beside the program.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Loads a PNG as a Texture2D of the file's size; null when it is missing.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(Root, path + ".png");
			// Only Texture2D loads, from a .png file; any other type gives null, unlike Unity,
			// which loads every kind of asset from its Resources folders.
			if (typeof(T) != typeof(Texture2D) || !File.Exists(file)) return null;
			byte[] b = File.ReadAllBytes(file);
			int W(int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
			return (T)(Object)new Texture2D(W(16), W(20)) { name = Path.GetFileName(path) };
		}
	}

	/// <summary>Bounds are a unit cube under the transform; contacts come from the host.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshCollider : Collider { }
	public class BoxCollider : Collider { }

	/// <summary>Move moves the transform: there is no collision.</summary>
	public class CharacterController : Collider
	{
		public void Move(Vector3 motion) { transform.position = transform.position + motion; }
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
		public bool interactable = true;
	}
}
