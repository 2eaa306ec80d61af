// The host's surface of the Unity stand-in (not Unity's own API): it registers and loads scenes,
// plays frames in the order Unity calls them, runs Invoke, coroutines and scheduled calls, and
// turns a host's taps, drags, fingers, mouse, keys and trigger contacts into what the scripts see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public Action action;
			public double due;
			public float repeat;
		}

		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Invocation> _invokes = new List<Invocation>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly Dictionary<string, Action<string>> _scenes = new Dictionary<string, Action<string>>();
		static readonly Dictionary<Renderer, bool> _visible = new Dictionary<Renderer, bool>();
		static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		static List<GameObject> _loading;
		static string _pendingScene;

		/// <summary>Every line that Debug.Log printed since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;
		/// <summary>Whether Debug.Log also writes to standard output.</summary>
		public static bool Echo = true;
		/// <summary>The name of the scene loaded last with LoadSceneMode.Single.</summary>
		public static string ActiveScene;

		internal static IEnumerable<GameObject> Objects() { return _objects.Where(o => !o._destroyed).ToList(); }

		// ---- scenes ----

		/// <summary>Registers a scene builder; a name ending in '*' matches every scene with that prefix.</summary>
		public static void RegisterScene(string name, Action<string> build) { _scenes[name] = build; }

		static Action<string> FindScene(string name)
		{
			if (_scenes.TryGetValue(name, out var b)) return b;
			foreach (var kv in _scenes) {
				if (kv.Key.EndsWith("*") && name.StartsWith(kv.Key.TrimEnd('*'))) return kv.Value;
			}
			return null;
		}

		/// <summary>Loads a scene at once: Single replaces what is there, additive adds to it.</summary>
		public static void LoadScene(string name, bool additive = false)
		{
			var build = FindScene(name);
			if (build == null) throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not registered.");
			// Unlike a single-mode load in Unity, the old root objects, and their children with
			// them, are destroyed at once and the new scene is built inside this call;
			// RequestScene is what defers a non-additive load to the end of Step.
			if (!additive) {
				foreach (var o in _objects.ToList()) {
					if (o.transform.parent == null) DestroyNow(o);
				}
				ActiveScene = name;
			}
			Debug.Log("[Scene] load " + name + (additive ? " (additive)" : ""));
			var outer = _loading;
			_loading = new List<GameObject>();
			try {
				build(name);
			} finally {
				var built = _loading;
				_loading = outer;
				foreach (var o in built) {
					if (!o._destroyed && o.activeInHierarchy) AwakeObject(o);
				}
			}
		}

		internal static void RequestScene(string name, bool additive)
		{
			if (additive) LoadScene(name, true);
			else _pendingScene = name;
		}

		// ---- frames ----

		public static void Play(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		public static void Step()
		{
			Time._frame++;
			var all = Behaviours();
			foreach (var b in all) {
				if (!b._started && Live(b)) {
					b._started = true;
					Call(b, "Start");
				}
			}
			// Each phase runs once per Step, so FixedUpdate runs exactly once per frame rather
			// than as often as Unity's fixed timestep would need.
			RunPhase(all, "FixedUpdate");
			RunPhase(all, "Update");
			RunDue();
			RunPhase(all, "LateUpdate");
			UpdateVisibility();
			GUI._phase = true;
			RunPhase(all, "OnGUI");
			GUI._phase = false;
			foreach (var c in _coroutines.Where(c => c.endOfFrame && !c.done).ToList()) Resume(c);
			foreach (var o in _toDestroy.ToList()) DestroyNow(o);
			_toDestroy.Clear();
			Input.EndFrame();
			if (_pendingScene != null) {
				var s = _pendingScene;
				_pendingScene = null;
				LoadScene(s);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			return _objects.Where(o => !o._destroyed && o.activeInHierarchy).SelectMany(o => o._components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Live(MonoBehaviour b) { return !b._destroyed && b.enabled && b._awoken && b.gameObject.activeInHierarchy; }

		static void RunPhase(List<MonoBehaviour> all, string method)
		{
			foreach (var b in all) {
				if (b._started && Live(b)) Call(b, method);
			}
		}

		static void RunDue()
		{
			double now = Time.timeAsDouble + 1e-6;
			while (true) {
				var next = _invokes.Where(i => i.due <= now).OrderBy(i => i.due).FirstOrDefault();
				if (next == null) break;
				if (next.repeat > 0) next.due += next.repeat; else _invokes.Remove(next);
				if (next.action != null) next.action();
				else if (!next.owner._destroyed) Call(next.owner, next.method);
			}
			foreach (var c in _coroutines.Where(c => !c.endOfFrame && !c.done && c.resumeAt <= now).ToList()) Resume(c);
			_coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Runs an action on a later frame, once that much simulated time has passed.</summary>
		public static void Schedule(float delay, Action action)
		{
			_invokes.Add(new Invocation { action = action, due = Time.timeAsDouble + Math.Max(delay, Time.deltaTime) });
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			_invokes.Add(new Invocation { owner = owner, method = method, due = Time.timeAsDouble + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			_coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			// Coroutines end here only when their owner is destroyed; Unity also stops them when
			// the owner's GameObject is deactivated, which never happens in this stub.
			if (c.owner._destroyed || !c.routine.MoveNext()) {
				c.done = true;
				return;
			}
			var y = c.routine.Current;
			c.endOfFrame = y is WaitForEndOfFrame;
			// Only WaitForSeconds sets a delay; any other yielded value, including a nested
			// enumerator or Coroutine that Unity would wait for to finish, resumes after one
			// frame.
			c.resumeAt = Time.timeAsDouble + (y is WaitForSeconds w ? w.seconds : Time.deltaTime);
		}

		// ---- objects and lifecycle ----

		internal static void Register(GameObject o)
		{
			_objects.Add(o);
			if (_loading != null) _loading.Add(o);
		}

		internal static void OnComponentAdded(Component c)
		{
			var go = c.gameObject;
			if (go._isPrefab || _objects.Contains(go) == false) return;
			if (_loading != null && _loading.Contains(go)) return;
			if (go.activeInHierarchy && c is MonoBehaviour mb) AwakeBehaviour(mb);
		}

		static void AwakeObject(GameObject o)
		{
			foreach (var c in o._components.OfType<MonoBehaviour>().ToList()) AwakeBehaviour(c);
		}

		static void AwakeBehaviour(MonoBehaviour mb)
		{
			if (!mb._awoken) {
				mb._awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static Dictionary<GameObject, bool> SubtreeActive(GameObject root)
		{
			var d = new Dictionary<GameObject, bool>();
			void Walk(Transform t)
			{
				d[t.gameObject] = t.gameObject.activeInHierarchy;
				foreach (var c in t._children) Walk(c);
			}
			Walk(root.transform);
			return d;
		}

		internal static void ApplyActivation(Dictionary<GameObject, bool> before)
		{
			foreach (var kv in before) {
				var o = kv.Key;
				bool now = o.activeInHierarchy;
				if (now == kv.Value || o._destroyed || (_loading != null && _loading.Contains(o))) continue;
				if (!_objects.Contains(o)) continue;
				foreach (var mb in o._components.OfType<MonoBehaviour>().ToList()) {
					if (now) AwakeBehaviour(mb);
					else if (mb._awoken && mb.enabled) Call(mb, "OnDisable");
				}
			}
		}

		internal static void MarkDestroy(Object obj)
		{
			if (obj is null || obj._destroyed) return;
			if (obj is GameObject || obj is Component) {
				if (!_toDestroy.Contains(obj)) _toDestroy.Add(obj);
			} else {
				obj._destroyed = true;
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			if (obj is Component comp) {
				if (comp is MonoBehaviour mb && mb._awoken) {
					if (mb.enabled && comp.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				comp._destroyed = true;
				comp.gameObject._components.Remove(comp);
				return;
			}
			var go = (GameObject)obj;
			foreach (var child in go.transform._children.ToList()) DestroyNow(child.gameObject);
			bool active = go.activeInHierarchy;
			foreach (var mb in go._components.OfType<MonoBehaviour>().ToList()) {
				if (mb._awoken) {
					if (active && mb.enabled) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
			}
			foreach (var c in go._components) c._destroyed = true;
			go._destroyed = true;
			if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
			_objects.Remove(go);
			_invokes.RemoveAll(i => i.owner != null && i.owner.gameObject == go);
			foreach (var c in _coroutines.Where(c => c.owner.gameObject == go)) c.done = true;
		}

		/// <summary>Takes an object out of the scene as a prefab: it is never updated and only cloned.</summary>
		public static GameObject MakePrefab(GameObject o)
		{
			void Walk(Transform t)
			{
				t.gameObject._isPrefab = true;
				_objects.Remove(t.gameObject);
				if (_loading != null) _loading.Remove(t.gameObject);
				foreach (var c in t._children) Walk(c);
			}
			Walk(o.transform);
			return o;
		}

		internal static Object Clone(Object original)
		{
			if (original is Component comp) {
				var go = (GameObject)Clone(comp.gameObject);
				return go.GetComponent(comp.GetType());
			}
			var src = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			var clones = new List<GameObject>();
			var outer = _loading;
			_loading = outer ?? new List<GameObject>();
			GameObject CloneTree(GameObject o, Transform parent)
			{
				var c = new GameObject(o == src ? o.name + "(Clone)" : o.name, o.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
				c.tag = o.tag;
				c.layer = o.layer;
				c._activeSelf = o._activeSelf;
				map[o] = c;
				map[o.transform] = c.transform;
				clones.Add(c);
				foreach (var comp2 in o._components.Skip(1)) {
					var nc = (Component)Activator.CreateInstance(comp2.GetType(), true);
					c.Attach(nc);
					map[comp2] = nc;
				}
				if (parent != null) {
					c.transform._parent = parent;
					parent._children.Add(c.transform);
				}
				foreach (var ch in o.transform._children) CloneTree(ch.gameObject, c.transform);
				return c;
			}
			var root = CloneTree(src, null);
			foreach (var kv in map.ToList()) {
				if (kv.Key is Component from) CopyFields(from, (Component)kv.Value, map);
			}
			root.transform.localPosition = src.transform.position;
			root.transform.localRotation = src.transform.rotation;
			_loading = outer;
			if (outer == null) {
				foreach (var c in clones) if (c.activeInHierarchy) AwakeObject(c);
			}
			return root;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Components from UnityEngine namespaces have every field copied, private ones too,
			// whatever Unity itself would serialize for them.
			bool engine = from.GetType().Namespace != null && from.GetType().Namespace.StartsWith("UnityEngine");
			for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					bool ser = engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (!ser) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			to.OnCloned();
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is IList list && v.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list) copy.Add(Remap(e, map));
				return copy;
			}
			// Arrays, non-generic lists and plain serializable class values are shared with the
			// original by reference here, whereas Unity's Instantiate gives the clone its own
			// copies of serialized ones.
			return v;
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (_methods.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			}
			_methods[key] = m;
			return m;
		}

		internal static void Call(MonoBehaviour b, string method)
		{
			var m = FindMethod(b.GetType(), method, 0);
			if (m == null) return;
			try {
				m.Invoke(b, null);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void SendMessage(GameObject go, string method, object value, bool withValue)
		{
			foreach (var b in go._components.OfType<MonoBehaviour>().ToList()) {
				var m = value != null ? FindMethod(b.GetType(), method, 1) : null;
				m = m ?? FindMethod(b.GetType(), method, 0);
				if (m == null) continue;
				try {
					if (m.GetParameters().Length == 0) m.Invoke(b, null);
					else m.Invoke(b, new[] { ConvertArg(value, m.GetParameters()[0].ParameterType) });
				} catch (TargetInvocationException e) {
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		static object ConvertArg(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is Vector3 v3 && type == typeof(Vector2)) return (Vector2)v3;
			if (value is Vector2 v2 && type == typeof(Vector3)) return (Vector3)v2;
			return Convert.ChangeType(value, type);
		}

		static void UpdateVisibility()
		{
			foreach (var o in _objects.ToList()) {
				if (o._destroyed) continue;
				foreach (var r in o._components.OfType<Renderer>().ToList()) {
					// Visibility ignores cameras: a renderer counts as visible whenever it is
					// enabled and its object is active, unlike Unity, which tests it against what
					// a camera can see.
					bool now = r.enabled && o.activeInHierarchy;
					_visible.TryGetValue(r, out bool was);
					if (now == was) continue;
					_visible[r] = now;
					SendMessage(o, now ? "OnBecameVisible" : "OnBecameInvisible", null, false);
				}
			}
		}

		// ---- the host's input ----

		/// <summary>Finds an object by name, active or not, in the loaded scenes.</summary>
		public static GameObject Find(string name) { return Objects().FirstOrDefault(o => o.name == name); }

		/// <summary>Whether a pointer can reach the object: it is active and no CanvasGroup above it blocks raycasts off.</summary>
		public static bool Reachable(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			for (var t = go.transform; t != null; t = t.parent) {
				var g = t.GetComponent<CanvasGroup>();
				// No raycast is made: overlapping UI and raycast targets are not considered, so
				// only an inactive object or a non-blocking CanvasGroup on it or above it stops
				// the pointer.
				if (g != null && g.enabled && !g.blocksRaycasts) return false;
			}
			return true;
		}

		/// <summary>Taps a UI object: pointer down, up, then click; false when the pointer can't reach it.</summary>
		public static bool Tap(GameObject go)
		{
			if (!Reachable(go)) return false;
			var ev = new PointerEventData { position = ScreenPoint(go), pressPosition = ScreenPoint(go) };
			Execute<IPointerDownHandler>(go, h => h.OnPointerDown(ev));
			Execute<IPointerUpHandler>(go, h => h.OnPointerUp(ev));
			Execute<IPointerClickHandler>(go, h => h.OnPointerClick(ev));
			return true;
		}

		/// <summary>Drags on a UI object by a delta: down, begin, drag, up, end; no click.</summary>
		public static bool Drag(GameObject go, Vector2 delta)
		{
			if (!Reachable(go)) return false;
			Vector2 start = ScreenPoint(go);
			var ev = new PointerEventData { position = start, pressPosition = start };
			Execute<IPointerDownHandler>(go, h => h.OnPointerDown(ev));
			Execute<IBeginDragHandler>(go, h => h.OnBeginDrag(ev));
			ev.delta = delta;
			ev.position = start + delta;
			Execute<IDragHandler>(go, h => h.OnDrag(ev));
			Execute<IPointerUpHandler>(go, h => h.OnPointerUp(ev));
			Execute<IEndDragHandler>(go, h => h.OnEndDrag(ev));
			return true;
		}

		/// <summary>
		/// The object's world position is used as its screen point, with no camera or canvas
		/// conversion.
		/// </summary>
		static Vector2 ScreenPoint(GameObject go) { return go.transform.position; }

		static void Execute<T>(GameObject go, Action<T> call)
		{
			for (var t = go.transform; t != null; t = t.parent) {
				var hs = t.gameObject._components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
				if (hs.Count == 0) continue;
				foreach (var h in hs) call(h);
				return;
			}
		}

		/// <summary>Holds fingers at these screen positions (none releases them).</summary>
		public static void SetTouches(params Vector2[] positions) { Input.SetTouches(positions); }
		/// <summary>Moves the mouse and holds or releases its left button.</summary>
		public static void SetMouse(Vector2 position, bool held) { Input.SetMouse(position, held); }
		/// <summary>Holds or releases a key.</summary>
		public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }
		/// <summary>Presses a key for one frame.</summary>
		public static void PressKey(KeyCode key) { Input.PressKey(key); }

		/// <summary>Lets two colliders enter (or leave) each other: OnTriggerEnter/Exit on both.</summary>
		public static void Trigger(Collider a, Collider b, bool enter)
		{
			string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
			// No physics check is made: unlike Unity, where a trigger contact needs a Rigidbody
			// and a trigger collider, both objects get the message whatever components they carry.
			SendMessage(a.gameObject, m, b, true);
			SendMessage(b.gameObject, m, a, true);
		}

		/// <summary>Clears every object, timer, input and the plug-in stand-ins' state.</summary>
		public static void Reset()
		{
			_objects.Clear();
			_invokes.Clear();
			_coroutines.Clear();
			_toDestroy.Clear();
			_visible.Clear();
			_pendingScene = null;
			_loading = null;
			ActiveScene = null;
			QuitRequested = false;
			Log.Clear();
			Time._frame = 0;
			Input.Reset();
			Application.Reset();
			Screen.width = 750;
			Screen.height = 1334;
			RenderSettings.skybox = null;
			RenderTexture.active = null;
			EazyTools.SoundManager.SoundManager.Reset();
			I2.Loc.ScriptLocalization.Reset();
			GoogleMobileAd.Reset();
			FyberPlugin.Fyber.Reset();
			NativePopups.Reset();
			UnityEngine.Purchasing.Security.CrossPlatformValidator.Reset();
		}
	}
}
