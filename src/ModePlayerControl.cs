/*
 * Drives a player character that switches between idling and short walks without any player
 * action. UpdateStatus flips the state. RunIdle sets a random facing and schedules UpdateStatus
 * again after 4 or 10 s. RunWalk moves the target transform and sets _isBusy, after which Update
 * steers the CharacterController toward the target and calls UpdateStatus on arrival. Update also
 * feeds Speed and Wait to the Animator. UpdateView tweens the body color to the selected stage's
 * player color.
 */
using UnityEngine;

public class ModePlayerControl : PlayerControl {
	protected const float ANIM_SPEED_PLAY = 1f;
	protected const float ANIM_SPEED_PAUSE = 0f;
	[SerializeField]
	protected Transform _modelTf;
	[SerializeField]
	protected Transform _targetTf;
	protected Animator _anim;
	protected float _inputLength;
	protected float _waitTime;
	
	protected Vector3 _inputDirection = Vector3.zero;
	protected Vector3 _lastPos = Vector3.zero;
	protected Vector3 _targetPos = Vector3.zero;
	
	protected PlayerStatus _status;
	protected bool _isBusy;

	public PlayerStatus Status {
		get { return _status; }
		set { _status = value; }
	}
	
	protected override void Awake()
	{
		_anim = _modelTf.GetComponent<Animator> ();
	}
	
	private void Start () {
		StageData st = Singleton<DataManager>.Instance.NewestStageData ();
		UpdateColor (st.PlayerColor);
		// _lastPos is set only here, so RunIdle always compares the current x against the starting
		// x.
		_lastPos = transform.localPosition;
		UpdateStatus ();
	}
	
	private void Update () {
		float dt = Time.deltaTime;
		CharacterController cctl = GetComponent<CharacterController> ();
		Vector3 dir = Vector3.zero;
		float speed = 0f;
		bool isCompleate = false;

		// In Clear or Init nothing moves and the Animator parameters are left unchanged.
		if (_status != PlayerStatus.Clear && _status != PlayerStatus.Init) {
			if (_isBusy == false) {
				dir = _inputDirection;
				// An input length of 0.8 or more walks at speed 3, any smaller positive length at
				// speed 1, and zero idles.
				if (0.8f <= _inputLength) {
					speed = 3f;
					_status = PlayerStatus.Walk;
				} else if (0.0f < _inputLength) {
					speed = 1f;
					_status = PlayerStatus.Walk;
				} else {
					speed = 0f;
					_status = PlayerStatus.Idle;
				}
				dir = dir * speed * dt;
			} else {
				Vector3 dist = _targetTf.transform.position - transform.position;
				// Walks at 0.8 units/s until within 0.1 of the target. It then moves the whole
				// remaining distance in one step to land exactly, and ends the walk.
				if (0.1f < dist.magnitude) {
					speed = 0.8f;
					dir = dist.normalized * speed * dt;
				} else {
					dir = dist;
					speed = 0.8f;
					isCompleate = true;
				}

				_status = PlayerStatus.Walk;
			}

			cctl.Move (dir);
			_anim.SetFloat("Speed", speed);
			// Wait counts idle seconds, capped at 10, and returns to 0 whenever speed is positive.
			_waitTime = (0f < speed) ? 0 : Mathf.Clamp (_waitTime + dt, 0, 10);
			_anim.SetFloat("Wait", _waitTime);

			if (isCompleate) {
				_isBusy = false;
				UpdateStatus();
			}
		}
	}

	protected void RunIdle()
	{
		Vector3 vec = Vector3.zero;
		// Integer Range excludes its maximum, so percent is 0 to 90. Values of 45 or more (46 of
		// 91) face 180; otherwise the facing is 135 when x is at or right of the start, else 225.
		int percent = UnityEngine.Random.Range (0, 90+1);
		if (_lastPos.x <= transform.localPosition.x) {
			if (45 <= percent) {
				vec.y = 180f;
			} else {
				vec.y = 135f;
			}
		} else {
			if (45 <= percent) {
				vec.y = 180f;
			} else {
				vec.y = 225f;
			}
		}
		transform.localEulerAngles = vec;
		_status = PlayerStatus.Idle;
		// Yields 0 or 1, giving a 4 s or 10 s idle before the next walk.
		float delay = UnityEngine.Random.Range (0, 2) == 0 ? 4f : 10f;
		Invoke ("UpdateStatus", delay);
	}

	protected void RunWalk()
	{
		Vector3 vec = _targetTf.localPosition;
		float px = vec.x;
		// The step is 0.2, 0.3 or 0.4. The target moves right if that keeps x at 0.4 or less, else
		// left. For example, px 0.3 with step 0.2 gives 0.5, which is over 0.4, so x becomes 0.1
		// and the model faces 240.
		float x = UnityEngine.Random.Range (2, 5) * 0.1f;
		if (px + x <= 0.4f) {
			vec.x = px + x;
		} else {
			vec.x = px - x;
		}

		Vector3 ver = Vector3.zero;
		if (px <= vec.x) {
			ver.y = 120f;
		} else {
			ver.y = 240f;
		}
		transform.localEulerAngles = ver;
		_targetTf.localPosition = vec;
		_isBusy = true;
	}

	public void UpdateView()
	{
		StageData st = Singleton<DataManager>.Instance.SelectedStageData ();
		Color cl = st.PlayerColor;
		iTween.ValueTo(gameObject, iTween.Hash("from", _bodyClr, "to", cl, "time", 0.3f, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "UpdateColor"));
	}

	public void UpdateStatus() {
		PlayerStatus st = _status;
		// Any state other than Idle, including the one before the first call, leads to RunIdle.
		if (_status == PlayerStatus.Idle) {
			st = PlayerStatus.Walk;
		} else {
			st = PlayerStatus.Idle;
		}
		switch (st) {
		case PlayerStatus.Idle:
			RunIdle();
			break;
		case PlayerStatus.Walk:
			RunWalk();
			break;
		}
	}
}
