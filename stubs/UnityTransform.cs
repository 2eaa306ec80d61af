// Plain stand-in for Unity's Transform and RectTransform: a parent chain with local and world
// position, rotation and scale; a RectTransform keeps its anchored position and size as set
// (there is no layout engine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		[System.NonSerialized] internal Transform _parent;
		[System.NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scl = lossyScale;
			Quaternion rot = rotation;
			var before = Host.SubtreeActive(gameObject);
			if (_parent != null) _parent._children.Remove(this);
			_parent = p;
			if (p != null) p._children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
			}
			Host.ApplyActivation(before);
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }

		public Vector3 lossyScale {
			get {
				Vector3 s = localScale;
				for (var p = _parent; p != null; p = p._parent) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
				return s;
			}
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public new T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy && !t.gameObject._isPrefab) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (var c in t._children) Collect(c, includeInactive, list);
		}

		public new T GetComponentInParent<T>()
		{
			// Checks every object up the chain whether active or not, unlike Unity, whose
			// GetComponentInParent skips inactive objects by default.
			for (var t = this; t != null; t = t._parent) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = Vector2.zero;

		/// <summary>
		/// Read and written as localPosition, ignoring anchors and pivot, unlike Unity, where it is
		/// the pivot's offset from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D {
			get { return localPosition; }
			set { localPosition = value; }
		}
	}
}
