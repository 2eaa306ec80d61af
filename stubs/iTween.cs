// Plain stand-in for the iTween plug-in: each tween is a component on its target that really tweens
// frame by frame (ValueTo of float, Vector2, Vector3 and Color; MoveTo along a path or to x/y/z;
// ScaleTo; RotateTo; RotateAdd with loops), with time, delay, the ease types the game uses,
// onupdate/onupdatetarget and oncomplete/oncompletetarget sent by name as SendMessage does.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these four ease types exist here, while iTween offers many more, so an easetype naming
	/// any other makes Enum.Parse throw.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Value, Move, Scale, Rotate, RotateAdd }

	Kind _kind;
	Hashtable _args;
	float _time, _delay, _elapsed;
	EaseType _ease;
	LoopType _loop;
	bool _paused, _begun, _stopped;
	object _from, _to;
	Vector3[] _path;
	Vector3 _added;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }

	public static void Stop(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t.Kill(); }
	public static void Pause(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t._paused = true; }
	public static void Resume(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t._paused = false; }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		var t = target.AddComponent<iTween>();
		t._kind = kind;
		t._args = args;
		t._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t._delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		// With no easetype the stub eases by easeOutQuad, whereas iTween's default ease is
		// easeOutExpo.
		t._ease = args.ContainsKey("easetype") ? (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString()) : EaseType.easeOutQuad;
		t._loop = args.ContainsKey("looptype") ? (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString()) : LoopType.none;
	}

	void Kill()
	{
		_stopped = true;
		Destroy(this);
	}

	bool Local { get { return _args.ContainsKey("islocal") && (bool)_args["islocal"]; } }

	float Axis(string key, float current) { return _args.ContainsKey(key) ? Convert.ToSingle(_args[key]) : current; }

	Vector3 Axes(Vector3 current) { return new Vector3(Axis("x", current.x), Axis("y", current.y), Axis("z", current.z)); }

	/// <summary>Start values are read when the delay is over, as iTween does.</summary>
	void Begin()
	{
		_begun = true;
		switch (_kind) {
		case Kind.Value:
			_from = _args["from"];
			_to = _args["to"];
			if (!(_from is Vector2 || _from is Vector3 || _from is Color)) {
				_from = Convert.ToSingle(_from);
				_to = Convert.ToSingle(_to);
			}
			break;
		case Kind.Move:
			Vector3 start = Local ? transform.localPosition : transform.position;
			_path = _args.ContainsKey("path") ? (Vector3[])_args["path"] : new[] { start, Axes(start) };
			break;
		case Kind.Scale:
			_from = transform.localScale;
			_to = Axes(transform.localScale);
			break;
		case Kind.Rotate:
			Vector3 e = Local ? transform.localEulerAngles : transform.eulerAngles;
			Vector3 to = Axes(e);
			_from = e;
			_to = new Vector3(e.x + Mathf.DeltaAngle(e.x, to.x), e.y + Mathf.DeltaAngle(e.y, to.y), e.z + Mathf.DeltaAngle(e.z, to.z));
			break;
		case Kind.RotateAdd:
			_to = Axes(Vector3.zero);
			_added = Vector3.zero;
			break;
		}
	}

	void Update()
	{
		if (_stopped || _paused) return;
		_elapsed += Time.deltaTime;
		if (_elapsed < _delay) return;
		if (!_begun) Begin();
		float t = _time <= 0 ? 1f : Mathf.Clamp01((_elapsed - _delay) / _time);
		Apply(Ease(t));
		if (t < 1f) return;
		// pingPong restarts from the start exactly as loop does; iTween's pingPong instead plays
		// the tween back in reverse before going forward again.
		if (_loop != LoopType.none) {
			_elapsed = _delay;
			_added = Vector3.zero;
			return;
		}
		_stopped = true;
		Destroy(this);
		if (_args.ContainsKey("oncomplete")) {
			var target = _args.ContainsKey("oncompletetarget") ? (GameObject)_args["oncompletetarget"] : gameObject;
			target.SendMessage((string)_args["oncomplete"]);
		}
	}

	float Ease(float t)
	{
		switch (_ease) {
		case EaseType.linear: return t;
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeOutQuad: return -t * (t - 2f);
		default: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
		}
	}

	void Apply(float k)
	{
		switch (_kind) {
		case Kind.Value:
			object v;
			if (_from is Vector2 a2) v = a2 + ((Vector2)_to - a2) * k;
			else if (_from is Vector3 a3) v = a3 + ((Vector3)_to - a3) * k;
			else if (_from is Color c) v = LerpColor(c, (Color)_to, k);
			else v = (float)_from + ((float)_to - (float)_from) * k;
			if (_args.ContainsKey("onupdate")) {
				var target = _args.ContainsKey("onupdatetarget") ? (GameObject)_args["onupdatetarget"] : gameObject;
				target.SendMessage((string)_args["onupdate"], v);
			}
			break;
		case Kind.Move:
			Vector3 p = PointOnPath(k);
			if (Local) transform.localPosition = p; else transform.position = p;
			break;
		case Kind.Scale:
			transform.localScale = (Vector3)_from + ((Vector3)_to - (Vector3)_from) * k;
			break;
		case Kind.Rotate:
			Vector3 e = (Vector3)_from + ((Vector3)_to - (Vector3)_from) * k;
			if (Local) transform.localEulerAngles = e; else transform.eulerAngles = e;
			break;
		case Kind.RotateAdd:
			Vector3 now = (Vector3)_to * k;
			transform.Rotate(now - _added);
			_added = now;
			break;
		}
	}

	static Color LerpColor(Color a, Color b, float k)
	{
		return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
	}

	/// <summary>Piecewise linear along the path, by length.</summary>
	Vector3 PointOnPath(float k)
	{
		float total = 0;
		for (int i = 1; i < _path.Length; i++) total += Vector3.Distance(_path[i - 1], _path[i]);
		float d = k * total;
		for (int i = 1; i < _path.Length; i++) {
			float seg = Vector3.Distance(_path[i - 1], _path[i]);
			if (d <= seg && seg > 0) return _path[i - 1] + (_path[i] - _path[i - 1]) * (d / seg);
			d -= seg;
		}
		return _path.Last();
	}
}
