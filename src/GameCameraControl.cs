/*
 * Orbits this camera around a target at a fixed distance, positioned from a yaw/pitch pair kept in
 * _angles. Drag input through UpdatePosition changes those angles only while the status is Idle.
 * UpdateStatus starts an iTween tween back to the starting angles or to a goal pitched 15 degrees
 * lower, and the tween's completion callback returns the status to Idle. Start must run first,
 * because it captures the default and goal angles from the initial rotation. Orthographic size is
 * tweened separately through UpdateSize.
 */
using UnityEngine;

public class GameCameraControl : MonoBehaviour
{
	public Transform _playerObj;
	public Transform _targetObj;

	public enum GameCameraStatus { Idle, MovingDefault, MovingGoal }
	protected GameCameraStatus _status;
	protected Camera _camera;

	[Space(20f)]
	public float distance = 10f;
	public float xSpeed = 1f;
	public float ySpeed = 5f;
	public float yMinLimit = -80f;
	public float yMaxLimit = 80f;

	public float distanceMin = 10.0f;
	public float distanceMax = 15.0f;

	private Vector2 _angles = Vector2.zero;
	protected Vector2 _defAngles = Vector2.zero;
	protected Vector2 _goalAngles = Vector2.zero;

	protected void Awake()
	{
		_camera = gameObject.GetComponent<Camera>();
	}


	void Start()
	{
		Vector3 angle = transform.eulerAngles;
		// Stored as (yaw, pitch), the reverse of Euler order, so x is rotation about Y.
		_angles = new Vector2(angle.y, angle.x);
		_defAngles = _angles;
		_goalAngles = _defAngles;
		_goalAngles.y -= 15f;

		Rigidbody rigidbody = GetComponent<Rigidbody>();
		if (rigidbody != null)
		{
			rigidbody.freezeRotation = true;
		}
	}

	void Update()
	{
	}


	public void UpdateStatus(GameCameraStatus status)
	{
		// A repeated status is ignored, so a running tween is not restarted.
		if (_status == status) return;
		_status = status;
		switch (_status)
		{
			case GameCameraStatus.MovingDefault:
			{
				Vector2 oldAngles = _angles;
				Vector2 newAngles = _defAngles;
				// Unwraps yaw for the shortest turn, e.g. old -30 becomes 330, and with a target
				// of 10 the 320 gap exceeds 180, so it drops back to -30 and the tween sweeps only
				// 40 degrees.
				if (oldAngles.x < 0f) oldAngles.x += 360f;
				if (180f < Mathf.Abs(newAngles.x - oldAngles.x)) oldAngles.x += (oldAngles.x < newAngles.x) ? 360f : -360f;
				// One second per 180 degrees of change, with a floor of 0.1, e.g. a 90 degree gap
				// takes 0.5 s.
				float t = Mathf.Max(0.1f, (newAngles-oldAngles).magnitude/180f);
				// Stops tweens already running on this object so they cannot drive the angles at
				// the same time.
				iTween.Stop(this.gameObject);
				iTween.ValueTo(this.gameObject, iTween.Hash(
					"from", oldAngles, "to", newAngles, "time", t, "easeType", "easeOutQuad",
					"onupdatetarget", this.gameObject, "onupdate", "OnUpdateDefaultAngles",
					"oncomplete", "OnCompleteDefaultAngles"));
				break;
			}
			case GameCameraStatus.MovingGoal:
			{
				Vector2 oldAngles = _angles;
				Vector2 newAngles = _goalAngles;
				if (oldAngles.x < 0f) oldAngles.x += 360f;
				if (180f < Mathf.Abs(newAngles.x - oldAngles.x)) oldAngles.x += (oldAngles.x < newAngles.x) ? 360f : -360f;
				float t = 8f;
				iTween.Stop(this.gameObject);
				iTween.ValueTo(this.gameObject, iTween.Hash(
					"from", oldAngles, "to", newAngles, "time", t, "easeType", "easeOutQuad",
					"onupdatetarget", this.gameObject, "onupdate", "OnUpdateDefaultAngles",
					"oncomplete", "OnCompleteDefaultAngles"));
				break;
			}
		}
	}

	public void UpdateSize(float cameraSize, bool isAnim = true)
	{
		float cameraSizeOld = _camera.orthographicSize;
		float cameraSizeNew = cameraSize;
		// Changes size at 0.5 units per second, e.g. 4 to 6 takes 4 s.
		float animTime = Mathf.Abs(cameraSizeNew-cameraSizeOld) / 0.5f;
		if (isAnim == true)
		{
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", cameraSizeOld, "to", cameraSizeNew, "time", animTime, "easeType", "easeOutQuad",
				"onupdatetarget", this.gameObject, "onupdate", "OnUpdateSize"));
		}
		else
		{
			OnUpdateSize(cameraSize);
		}
	}

	protected void OnUpdateSize(float cameraSize)
	{
		_camera.orthographicSize = cameraSize;
	}

	public void UpdatePosition(Vector2 pos)
	{
		if (_status != GameCameraStatus.Idle) return;
		Vector2 newAngles = _angles;
		// Yaw speed scales with distance, while pitch speed does not.
		newAngles.x += pos.x * xSpeed * distance * 0.02f;
		newAngles.y -= pos.y * ySpeed * 0.02f;
		UpdateRoundPositon(newAngles);
	}

	public void UpdateRoundPositon(Vector2 angles)
	{
		Transform target = _targetObj;
		// Without a target the angles and transform stay unchanged.
		if (target)
		{
			_angles = angles;

			// Wraps once and then clamps, e.g. 370 becomes 10.
			_angles.x = ClampAngle(_angles.x, -360, 360);
			_angles.y = ClampAngle(_angles.y, yMinLimit, yMaxLimit);

			Quaternion rotation = Quaternion.Euler(_angles.y, _angles.x, 0);
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + target.position;

			transform.rotation = rotation;
			transform.position = position;
		}
	}

	public void OnUpdateDefaultAngles(Vector2 angles)
	{
		UpdateRoundPositon(angles);
	}

	public void OnCompleteDefaultAngles()
	{
		// Re-enables drag input in UpdatePosition.
		_status = GameCameraStatus.Idle;
	}

	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360) angle += 360;
		if (angle > 360) angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}


	public void OnUpdateGameStatus(GameStatus status)
	{
		// Only Result moves the camera; other statuses are ignored.
		switch (status)
		{
			case GameStatus.Result:
				this.UpdateStatus(GameCameraStatus.MovingGoal);
				break;
		}
	}
}
