/*
 * Moves the player each frame from the direction and length stored by UpdateDirection, zeroing any
 * axis the sensor group reports as blocked, then adding gravity and feeding Speed and Wait to the
 * Animator. After stepping onto stairs, the player is busy and instead walks toward _targetTf for
 * at most one second. When it is no longer busy and the goal flag is set, it plays the glad pose
 * and moves the GameControl to Result. Trigger entry handles stairs, which rotate the stage and
 * place the target, as well as the goal sensor and touched hints. Pause and Resume freeze or
 * restart the animator, the eye script, the bubble shader and iTween on the model.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレイヤーの挙動制御
/// </summary>
public class GamePlayerControl : PlayerControl {
	protected const float ANIM_SPEED_PLAY = 1f;
	protected const float ANIM_SPEED_PAUSE = 0f;

	[SerializeField]
	protected GameUIControl	_uiCtl;

	[SerializeField]
	protected GameControl _gameCtl;
	[SerializeField]
	protected GameStageControl _stageCtl;

	[SerializeField]
	protected PlayerSensorGroupControl _sensorCtl;

	[SerializeField]
	protected Transform	_modelTf;
	protected Animator	_anim;

	[SerializeField]
	protected EyeRotationScript _eyeCtl;
	[SerializeField]
	protected Renderer _bubbleRenderer;

	[SerializeField]
	protected bool _forward;
	[SerializeField]
	protected bool _back;
	[SerializeField]
	protected bool _right;
	[SerializeField]
	protected bool _left;
	protected float _inputLength;

	protected float _waitTime;

	protected bool _isGoal;

	protected PlayerStatus _status;

	// キャラクター側で回転と移動を制御する
	protected bool _isBusy;
	protected float _busyTime;

	protected Vector3 _inputDirection = Vector3.zero;
	protected Vector3 _showRotation = new Vector3();
	protected Vector3 _targetRotation = new Vector3();

	[SerializeField]
	protected Transform _targetTf;
	protected Vector3 _targetPos = Vector3.zero;
	protected Vector3 _defLookAtPos = new Vector3 (1, 0, -1);
	public Vector3 _lastLookAtPos = Vector3.zero;

	/// <summary>
	/// プレイヤーのステータス.
	/// </summary>
	public PlayerStatus Status {
		get { return _status; }
		set {
			_status = value;
		}
	}

	protected override void Awake() {
		_anim = _modelTf.GetComponent<Animator>();
	}

	private void Start() {
		StageData stageData = DataManager.Instance.SelectedStageData();

		Color color = stageData.PlayerColor;
		UpdateColor(color);

		//初期表示が立ってる時の視線の向き
		_modelTf.transform.LookAt(_modelTf.transform.position + _defLookAtPos);
	}

	private void Update() {
		// No movement, rotation or goal handling happens while the game is paused, showing the
		// result, or preparing an ad.
		if (_gameCtl.Status == GameStatus.Pause ||
			_gameCtl.Status == GameStatus.Result ||
			_gameCtl.Status == GameStatus.AdsReady) {
			return;
		}

		// フレームレート非対称の対応
		float deltaTime = Time.deltaTime;

		// キャラクター挙動制御
		CharacterController ctl = GetComponent<CharacterController>();
		Vector3 moveVec = Vector3.zero;

		// スピード指定
		float speed = 0;

		bool isCompleteRotation = false;

		// During None and Init the player stays still; Init lasts until OnIsIdleComplete switches
		// to Idle after the fall animation.
		if (_status != PlayerStatus.None && _status != PlayerStatus.Init) {
			if (!_isBusy) {
				bool isForward = _sensorCtl.IsValid(ControlDirection.Forward);
				bool isBack = _sensorCtl.IsValid(ControlDirection.Back);
				bool isRight = _sensorCtl.IsValid(ControlDirection.Right);
				bool isLeft = _sensorCtl.IsValid(ControlDirection.Left);

				_forward = isForward;
				_back = isBack;
				_right = isRight;
				_left = isLeft;

				// 有効な移動方向はMoveVecの変化値を加算する
				moveVec = _inputDirection;
				// Each axis is cleared only in the direction whose sensor is closed: input z > 0
				// with Forward blocked zeroes z, while the x part still moves.
				if (0 < moveVec.z && !isForward) {
					moveVec.z = 0;
				} else if (moveVec.z < 0 && !isBack) {
					moveVec.z = 0;
				}
				if (0 < moveVec.x && !isRight) {
					moveVec.x = 0;
				} else if (moveVec.x < 0 && !isLeft) {
					moveVec.x = 0;
				}

				// 歩行の力に入力値を加算する
				// HACK: 等倍でも良いが堅いので強くしておく
				if (0.8f <= _inputLength) {
					speed = 3;
					_status = PlayerStatus.Walk;
				} else if (0 < _inputLength) {
					speed = 1;
					_status = PlayerStatus.Walk;
				} else {
					speed = 0;
					_status = PlayerStatus.Idle;
				}
				
				moveVec = moveVec * speed * deltaTime;

			} else {
				Vector3 distVector = _targetTf.transform.position - this.transform.position;
				_busyTime += deltaTime;
				// 1秒経過したら完了扱いにしておく
				if (1 <= _busyTime) {
					isCompleteRotation = true;
				} else if (0.1f < distVector.magnitude) {
					speed = 3;
					moveVec = distVector.normalized * speed * deltaTime;
				} else {
					moveVec = distVector;
					speed = 3;
					isCompleteRotation = true;
				}

				_status = PlayerStatus.Walk;
			}

			// stageの重力を反映させる
			moveVec.y = Physics.gravity.y * deltaTime;
			ctl.Move(moveVec);

			// moveの角度ベクトルに沿って歩く状態を変化させる
			_anim.SetFloat("Speed", speed);

			// Wait resets to 0 whenever the player moves and otherwise grows by frame time up to
			// 10 seconds.
			_waitTime = (0 < speed)? 0 : Mathf.Clamp(_waitTime + deltaTime, 0, 10);
			_anim.SetFloat("Wait", _waitTime);

			// input値で移動した場合は回転値を戻し、移動方向を最後にする
			{
				Vector3 targetLookAtDir = _inputDirection;
				targetLookAtDir.y = 0;
				if(!_isBusy) {
					// Keeps the last non-zero input direction, so the model keeps facing that way
					// when the stick is released. It is not updated during a busy walk.
					if (0 < Mathf.Abs(targetLookAtDir.x) || 0 < Mathf.Abs(targetLookAtDir.z)){
						_lastLookAtPos = targetLookAtDir;
					}
				}
			}

			// 画面の角度に沿って回転上の挙動を調整する
			transform.eulerAngles = _targetRotation;

			if (_modelTf != null) {
				_modelTf.transform.LookAt(_modelTf.transform.position + _lastLookAtPos);
			}

			if (isCompleteRotation) {
				_isBusy = false;
			}

			// The goal is acted on only after any stairs walk finishes. Clearing _isGoal
			// afterwards makes Result be sent once.
			if (!_isBusy && _isGoal) {
				// ゴール時のポーズ（actionは予めキャンセル）
				_anim.SetFloat("Speed", 0);
				_anim.SetFloat("Wait", 0);
				_anim.SetTrigger("IsGlad");

				//右（正面）に向かす
				float centerSwingRate = 1.4f;
				// The turn to 135 degrees lasts 1/1.4, about 0.71 seconds, and starts after about
				// 0.75 seconds.
				iTween.RotateTo(_modelTf.gameObject, iTween.Hash(
					"y", 135f, 
					"time", 1f/centerSwingRate,
					"easeType", "easeOutQuad",
					"delay", 1.05f/centerSwingRate)
				);

				// ステージクリア
				_gameCtl.UpdateStatus(GameStatus.Result);
				_isGoal = false;
			}
		}
	}

	public void Pause() {
		_anim.speed = ANIM_SPEED_PAUSE;

		// 目のアニメを止める
		_eyeCtl.enabled = false;

		// ふわふわを止める
		_bubbleRenderer.material.SetFloat ("_FluffySpeed", 0.0f);

		iTween.Pause(_modelTf.gameObject);

		Debug.Log("★Pause ()");
	}

	public void Resume() {
		_anim.speed = ANIM_SPEED_PLAY;

		// 目のアニメを再開
		_eyeCtl.enabled = true;

		// ふわふわを開始する
		_bubbleRenderer.material.SetFloat ("_FluffySpeed", 1.0f);

		iTween.Resume (_modelTf.gameObject);

		Debug.Log("★Resume ()");
	}

	/// <summary>
	/// 移動力を更新する.
	/// </summary>
	/// <param name="direction">移動方向.</param>
	public void UpdateDirection(Vector3 direction, float length) {
		_inputDirection = direction;
		_inputLength = length;
	}

	public void UpdateStatus(PlayerStatus status) {
		_status = status;

		switch(_status) {
		
		case PlayerStatus.Init:
			_anim.SetTrigger("IsFall");
			// Init plays the fall trigger. Half a second later OnCompleteStatus, called by name,
			// sets the IsIdle trigger, and 0.1 seconds after that the status becomes Idle.
			Invoke("OnCompleteStatus", 0.5f);
			break;

		case PlayerStatus.Idle:
			break;
		}
	}

	public void OnTriggerEnter(Collider col) {
		// 演出中には触れない
		if (_gameCtl.Status == GameStatus.Result) {
			return;
		}
		// 動画広告プレイ中は触れない
		if (_gameCtl.Status == GameStatus.AdsReady) {
			return;
		}

		bool isCheckHint = false;

		GameObject obj = col.gameObject;
		// Sensor colliders stand for their target object; hints count as touched only when reached
		// through such a sensor.
		GameObject rootObj = obj;
		PartSensorControl sensorCtl = rootObj.GetComponent<PartSensorControl>();
		if (sensorCtl != null) {
			rootObj = sensorCtl.TargetObject;
			isCheckHint = true;
		}

		StairsControl stairsCtl = rootObj.GetComponent<StairsControl>();
		if (stairsCtl  != null) {
			// The sensor collider is recorded on the stairs, and OnTriggerExit removes it again.
			if (obj != rootObj) {
				stairsCtl.AddSensor(obj);
			}

			// HACK: 階段に乗ったEnter
			if (!_isBusy && stairsCtl.IsUpdateSurfacce()) {
				// Stageのカメラを移動する
				MazeSurface surface = stairsCtl.GetNextSurface(_stageCtl.GetSurface());
				ControlDirection direction = _stageCtl.GetDirectionBySurface(surface);
				_stageCtl.UpdateSurface(surface);//ステージ回転

				// Playerの移動位置を現在地にずらす
				MeshCollider meshCol = rootObj.GetComponent<MeshCollider>();
				Bounds bounds = meshCol.bounds;
				_targetPos = this.transform.position;
				// By default the target stays at the player's x and z, at the bottom of the stairs
				// mesh.
				_targetPos.y = bounds.min.y;

				Debug.Log(direction);
				switch (stairsCtl.Type) {
				case StairsControl.StairsType.In:
					//pattern1(横壁 - 正面)
					switch (direction) {
					case ControlDirection.Forward:
						// For In stairs the target is half a unit above the mesh top and half a
						// unit inside the edge facing the move. For example, Forward with bounds z
						// from 2 to 3 gives z 2.5.
						_targetPos.y = bounds.max.y + 0.5f;
						_targetPos.z = bounds.min.z + 0.5f;
						break;
					case ControlDirection.Back:
						_targetPos.y = bounds.max.y + 0.5f;
						_targetPos.z = bounds.max.z - 0.5f;
						break;
					case ControlDirection.Right:
						_targetPos.y = bounds.max.y + 0.5f;
						_targetPos.x = bounds.min.x + 0.5f;
						break;
					case ControlDirection.Left:
						_targetPos.y = bounds.max.y + 0.5f;
						_targetPos.x = bounds.max.x - 0.5f;
						break;
					}
					break;

				default:
					//pattern2(面 - 突起)
					switch (direction) {
					case ControlDirection.Forward:
						// For other stairs the target is half a unit beyond the mesh edge in the
						// move direction, for example z 3.5 for Forward with bounds max z 3.
						_targetPos.z = bounds.max.z + 0.5f;
						break;
					case ControlDirection.Back:
						_targetPos.z = bounds.min.z - 0.5f;
						break;
					case ControlDirection.Right:
						_targetPos.x = bounds.max.x + 0.5f;
						break;
					case ControlDirection.Left:
						_targetPos.x = bounds.min.x - 0.5f;
						break;
					}
					break;
				}

				_targetTf.position = _targetPos;

				// 該当チュートリアル完了
				_uiCtl.CompleteTutorial(TutorialType.Stairs);
				// Update now walks toward _targetTf and ignores input until the walk completes or
				// one second passes.
				_isBusy = true;
				_busyTime = 0;
			}
		} else if (rootObj.name == "GoalSensor" && _gameCtl.Status == GameStatus.Play) {
			_isGoal = true;
		}

		HintPartControl hintCtl = rootObj.GetComponent<HintPartControl>();
		if (isCheckHint && hintCtl != null) {
			// ヒント部品タッチ済
			hintCtl.IsTouched = true;
		}
	}

	/// <summary>
	/// Uses the same sensor-to-target redirect as OnTriggerEnter, so each sensor removed here
	/// matches one added there.
	/// </summary>
	void OnTriggerExit(Collider col) {
		GameObject obj = col.gameObject;
		GameObject rootObj = obj;
		PartSensorControl sensorCtl = rootObj.GetComponent<PartSensorControl>();
		if (sensorCtl != null) {
			rootObj = sensorCtl.TargetObject;
		}
		StairsControl stairsCtl = rootObj.GetComponent<StairsControl>();
		if (stairsCtl  != null && obj != rootObj) {
			stairsCtl.RemoveSensor(obj);
		}
	}

	public void OnCompleteStatus() {
		switch(_status){
		// 落下の初期位置にいる場合
		case PlayerStatus.Init:
			_anim.SetTrigger("IsIdle");
			Invoke("OnIsIdleComplete", 0.1f);
			break;
		}
	}

	protected void OnIsIdleComplete() {
		UpdateStatus(PlayerStatus.Idle);
	}
}
