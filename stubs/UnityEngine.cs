// Plain stand-in for the Unity engine's object model: objects, components, the lifecycle that Unity
// calls (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy),
// Invoke, coroutines and SendMessage, played frame by frame by the host (see Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool _destroyed;
		public string name = string.Empty;

		public static implicit operator bool(Object o) { return !(o is null) && !o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a._destroyed, bn = b is null || b._destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object obj && this == obj; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Returns the bare name, while Unity's Object.ToString adds the type in parentheses, as in
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original); }
		public static Object Instantiate(Object original) { return Host.Clone(original); }
		public static void Destroy(Object obj) { Host.MarkDestroy(obj); }
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> _components = new List<Component>();
		[NonSerialized] internal bool _activeSelf = true;
		[NonSerialized] internal bool _isPrefab;
		[NonSerialized] internal bool _awakeDone;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			var tf = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(tf);
			Host.Register(this);
			foreach (var t in components) {
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
			}
		}

		internal void Attach(Component c)
		{
			c._go = this;
			_components.Add(c);
		}

		public Transform transform { get { return (Transform)_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy {
			get {
				var p = transform.parent;
				return _activeSelf && !_isPrefab && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			var before = Host.SubtreeActive(this);
			_activeSelf = value;
			Host.ApplyActivation(before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 }) {
					if (r != null && GetComponent(r) == null) AddComponent(r);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return _components.Where(c => !c._destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value = null) { Host.SendMessage(this, methodName, value, true); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Host.Objects().FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
		/// <summary>
		/// The name is compared whole, so "Parent/Child" finds only an object named exactly that,
		/// while Unity reads a name with slashes as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Host.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _go;
		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		protected bool m_Enabled = true;
		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && _go.activeInHierarchy && mb._awoken) {
					Host.Call(mb, value ? "OnEnable" : "OnDisable");
				}
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && _go != null && _go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool _awoken;
		[NonSerialized] internal bool _started;

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Host.FindMethod(GetType(), methodName, 0);
			return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal bool endOfFrame;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute() { }
		/// <summary>
		/// The height is dropped here, while Unity's SpaceAttribute keeps it in a height field; the
		/// tooltip text and the min and max below are not stored either, unlike Unity's attributes.
		/// </summary>
		public SpaceAttribute(float height) { }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)] public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		/// <summary>
		/// Only one or two required types can be given here; Unity also has a three-type
		/// constructor that fills m_Type2, which AddComponent reads but nothing in this stub sets.
		/// </summary>
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
