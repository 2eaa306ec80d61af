/*
 * Rotates the stage cube so a chosen surface comes to the top. Two four-entry lists track which
 * maze surface lies in each screen direction. Both lists share index 0 as the top and index 2 as
 * the bottom; the row list holds right and left at 1 and 3, and the column list holds back and
 * forward at 1 and 3. UpdateSurface reorders the lists, adds a 90 degree turn to the target
 * angles, and tweens toward them, applying each step's difference to the transform. The stage
 * reports Moving until the tween completes. Start reparents the maze found by the "Maze" tag and
 * drops the player at the "Respawn" object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム観戦ステージの制御クラス.
/// </summary>
public class GameStageControl : MonoBehaviour, IGameStatusHandler {
	//ステージステータス
	public enum StageStatus : int {
		Idle, //停止中.
		Moving //移動中.
	}

	//ステージの迷路.
	[Tooltip("Awake後に別Sceneから読み込まれて設定される変数")]
	[SerializeField]
	protected Transform _mazeTf;
	protected GameMazeControl _mazeCtl;

	// プレイヤー .
	[SerializeField]
	protected GamePlayerControl _playerCtl;

	protected StageStatus _status;
	//iTween用目的角度.
	protected Quaternion _targetRotation;

	//iTween用の角度.
	protected Vector3 _showAngles = Vector3.zero;
	//iTween用の目的角度 
	protected Vector3 _targetAngles = Vector3.zero;

	//回転ベクトル.
	protected Vector3 _rotationVec = new Vector3();

	//ステージの行を構成する面のリスト.
	protected List<MazeSurface> _rowSurfaceList = new List<MazeSurface>();
	//ステージの列を構成する面のリスト.
	protected List<MazeSurface> _colSurfaceList = new List<MazeSurface>();

	/// <summary>
	/// ステージの迷路.
	/// </summary>
	/// <value>ステージの迷路.</value>
	public Transform MazeTransform {
		get { return _mazeTf; }
		set { _mazeTf = value; }
	}

	/// <summary>
	/// ステージの状態を返す.
	/// </summary>
	/// <value>ステージの状態.</value>
	public StageStatus Status {
		get { return _status; }
	}

	/// <summary>
	/// ステージの回転ベクトル.
	/// </summary>
	/// <value>ステージの回転ベクトル.</value>
	public Vector3 RotationVector {
		get { return _rotationVec; }
	}

	private void Awake() {
		//ステージの行（横方向）のリストを作成する.
		_rowSurfaceList.Add(MazeSurface.Top);
		_rowSurfaceList.Add(MazeSurface.Right);
		_rowSurfaceList.Add(MazeSurface.Bottom);
		_rowSurfaceList.Add(MazeSurface.Left);
		//ステージの列（縦方向）のリストを作成する.
		_colSurfaceList.Add(MazeSurface.Top);
		_colSurfaceList.Add(MazeSurface.Front);
		_colSurfaceList.Add(MazeSurface.Bottom);
		_colSurfaceList.Add(MazeSurface.Back);
		//回転角度の初期値を記録する.
		_targetRotation = transform.rotation;
	}

	private void Start() {
		// ステージにプレイヤーと迷路を配置
		GameObject mazeObj = GameObject.FindWithTag("Maze");
		// Parenting the maze, loaded from another scene, under the stage makes it turn with the
		// stage's rotation.
		mazeObj.transform.parent = this.transform;
		_mazeTf = mazeObj.transform;
		_mazeCtl = mazeObj.GetComponent<GameMazeControl>();

		// プレイヤーの配置位置
		GameObject respawnObj = GameObject.FindWithTag("Respawn");
		Vector3 playerPos = respawnObj.transform.position;
		_playerCtl.transform.position = playerPos;
		_playerCtl.UpdateStatus(PlayerStatus.Init);
	}

	private void Update() {
	}

	//上部に表示しているサーフェースを取得する.
	public MazeSurface GetSurface() {
		// Index 0 of the row list is always the surface currently on top.
		return _rowSurfaceList[0];
	}
	//向こう側に表示しているサーフェースを取得する.
	public MazeSurface GetForwardSurface() {
		return _colSurfaceList[3];
	}
	//右側に表示しているサーフェースを取得する.
	public MazeSurface GetRightSurface() {
		return _rowSurfaceList[1];
	}
	//奥側に表示しているサーフェースを取得する.
	public MazeSurface GetBackSurface() {
		return _colSurfaceList[1];
	}
	//左側に表示しているサーフェースを取得する.
	public MazeSurface GetLeftSurface() {
		return _rowSurfaceList[3];
	}

	//引数で指定されたサーフェースをどの方向に表示しているか返す.
	public ControlDirection GetDirectionBySurface(MazeSurface surface) {
		//表示しているサーフェースと順番に比較して同じ物を判別する.
		if (GetForwardSurface() == surface) {
			return ControlDirection.Forward;
		} else if (GetRightSurface() == surface) {
			return ControlDirection.Right;
		} else if (GetBackSurface() == surface) {
			return ControlDirection.Back;
		} else if (GetLeftSurface() == surface) {
			return ControlDirection.Left;
		} else {
			return ControlDirection.None;
		}
	}

	//ControlDirectionで指定された方向に表示しているサーフェースを返す.
	public MazeSurface GetSurfaceByDirection(ControlDirection direction) {
		switch (direction) {
		case ControlDirection.Forward:
			return GetForwardSurface();
		case ControlDirection.Right:
			return GetRightSurface();
		case ControlDirection.Back:
			return GetBackSurface();
		case ControlDirection.Left:
			return GetLeftSurface();
		default:
			return GetSurface();
		}
	}

	//指定された新しいサーフェースへステージを回転させる.
	public void UpdateSurface(MazeSurface surface) {
		//指定されたサーフェースをどの方向に表示させるか判定する.
		ControlDirection direction = GetDirectionBySurface(surface);
		//回転方向から現在配置しているサーフェースのリストを更新して、現在表示させている面を記録する.
		switch (direction) {
		// Forward moves the last column entry to the front. From [Top, Front, Bottom, Back], Back
		// comes to the top, giving [Back, Top, Front, Bottom], and the row list becomes [Back,
		// Right, Front, Left].
		case ControlDirection.Forward:
			//前に回転したとき
			MazeSurface tempSurface1 = _colSurfaceList[3];
			_colSurfaceList.RemoveAt(3);
			_colSurfaceList.Insert(0, tempSurface1);
			//他のリストを更新する.
			_rowSurfaceList[0] = _colSurfaceList[0];
			_rowSurfaceList[2] = _colSurfaceList[2];
			break;
		case ControlDirection.Back:
			//後ろに回転したとき
			MazeSurface tempSurface2 = _colSurfaceList[0];
			_colSurfaceList.RemoveAt(0);
			_colSurfaceList.Add(tempSurface2);
			//他のリストを更新する.
			_rowSurfaceList[0] = _colSurfaceList[0];
			_rowSurfaceList[2] = _colSurfaceList[2];
			break;
		// Right moves the first row entry to the end. From [Top, Right, Bottom, Left] this gives
		// [Right, Bottom, Left, Top], so Right is the new top and Left the new bottom.
		case ControlDirection.Right:
			//右に回転したとき
			MazeSurface tempSurface3 = _rowSurfaceList[0];
			_rowSurfaceList.RemoveAt(0);
			_rowSurfaceList.Add(tempSurface3);
			//他のリストを更新する.
			_colSurfaceList[0] = _rowSurfaceList[0];
			_colSurfaceList[2] = _rowSurfaceList[2];
			break;
		case ControlDirection.Left:
			//左に回転したとき
			MazeSurface tempSurface4 = _rowSurfaceList[3];
			_rowSurfaceList.RemoveAt(3);
			_rowSurfaceList.Insert(0, tempSurface4);
			//他のリストを更新する.
			_colSurfaceList[0] = _rowSurfaceList[0];
			_colSurfaceList[2] = _rowSurfaceList[2];
			break;
		default:
			break;
		}

		//回転方向から回転の角度ベクトルを判定する.
		switch (direction) {
		// The axis is read after the lists change, from the surface now lying on that side. From
		// the start, Forward uses Right, (1,0,0), giving -90 degrees about x. Multiplying on the
		// right turns the stage in its own space, which matches surface axes given in stage
		// coordinates.
		case ControlDirection.Forward:
			//前方に回転する場合.
			//画面右方向のサーフェースから回転軸を取得する.
			MazeSurface rightSurface1 = GetRightSurface();
			Vector3 axis1 = GetVectorBySurface(rightSurface1) * -90f;
			//目的角度を更新する.
			_targetRotation *= Quaternion.Euler(axis1);
			_targetAngles += axis1;
			_status = StageStatus.Moving;
			break;

		case ControlDirection.Back:
			//後ろに回転する場合.
			//画面左方向のサーフェースから回転軸を取得する.
			MazeSurface leftSurface = GetLeftSurface();
			Vector3 axis2 = GetVectorBySurface(leftSurface) * -90f;
			//目的角度を更新する.
			_targetRotation *= Quaternion.Euler(axis2);
			_targetAngles += axis2;
			_status = StageStatus.Moving;
			break;

		case ControlDirection.Right:
			//画面右方向に回転する場合.
			//画面後方向のサーフェースから回転軸を取得する.
			MazeSurface backSurface = GetBackSurface();
			Vector3 axis3 = GetVectorBySurface(backSurface) * -90f;
			//目的角度を更新する.
			_targetRotation *= Quaternion.Euler(axis3);
			_targetAngles += axis3;
			_status = StageStatus.Moving;
			break;

		case ControlDirection.Left:
			//画面左方向に回転する場合.
			//画面前方向のサーフェースから回転軸を取得する.
			MazeSurface forwardSurface = GetForwardSurface();
			Vector3 axis4 = GetVectorBySurface(forwardSurface) * -90f;
			//目的角度を更新する.
			_targetRotation *= Quaternion.Euler(axis4);
			_targetAngles += axis4;
			_status = StageStatus.Moving;
			break;

		// For None the lists and angles stay unchanged, but the tween, the part update and the
		// sound below still run.
		default:
			//回転停止.
			break;
		}

		// Stopping the running tween leaves one tween driving the rotation. The new tween starts
		// from the angles already shown, so an interrupted turn carries on toward the combined
		// target.
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", _showAngles,
			"to", _targetAngles,
			"time", 0.4f,
			"easeType", "easeOutQuad",
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdateTargetAngles",
			"oncomplete", "OnCompleteTargetAngles"
		));

		_mazeCtl.UpdatePartListBySurface(surface);

		// サウンド
		Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Rotation);
	}

	/// <summary>
	/// Applies only the change since the last step: tween values 0, -30 and -90 rotate by -30 and
	/// then -60, keeping _showAngles equal to what has been applied.
	/// </summary>
	public void OnUpdateTargetAngles(Vector3 targetAngles) {
		Vector3 diffAngles = targetAngles - _showAngles;
		transform.rotation *= Quaternion.Euler(diffAngles);
		_showAngles += diffAngles;
	}

	public void OnCompleteTargetAngles() {
		_status = StageStatus.Idle;
	}

	//引数で指定されたサーフェースから方向ベクトルを取得する.
	public static Vector3 GetVectorBySurface(MazeSurface surface) {
		Vector3 vector = new Vector3();
		switch (surface) {
		//上面
		case MazeSurface.Top:
			vector.y = 1f;
			break;
		//下面
		case MazeSurface.Bottom:
			vector.y = -1f;
			break;
		//右面
		case MazeSurface.Right:
			vector.x = 1f;
			break;
		//左面
		case MazeSurface.Left:
			vector.x = -1f;
			break;
		//後面
		case MazeSurface.Back:
			vector.z = 1f;
			break;
		//前面
		case MazeSurface.Front:
			vector.z = -1f;
			break;
		default:
			break;
		}
		return vector;
	}

	public void TouchMaze() {
	}

	protected void RunPause() {
		iTween.Pause(gameObject);
		_playerCtl.Pause();
	}

	protected void RunResume() {
		iTween.Resume(gameObject);
		_playerCtl.Resume();
	}

	/// <summary>
	/// Result leaves the stage and player running; Pause and AdsReady both freeze them.
	/// </summary>
	public void OnUpdateGameStatus(GameStatus status) {
		// HACK: 各ゲーム側のStatusに応じてPlayer/Partsを更新する
		switch (status) {
		case GameStatus.Play:
			RunResume();
			break;
		case GameStatus.Pause:
			RunPause();
			break;
		case GameStatus.Result:
			break;
		case GameStatus.AdsReady:
			RunPause();
			break;
		}
	}
}
