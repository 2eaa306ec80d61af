/*
 * Runs the maze during play. On wake it sets the shared material's color and texture from the
 * selected stage. While enabled it listens to the GameControl found by the "GameController" tag
 * and passes Play, Pause, Result and AdsReady on to each part in its list. On Start it fits the
 * main camera to the maze bounds, turns the parts to the top surface and sorts the hints by Index.
 * Hints are revealed in that order: ShowHint raises a reserved count, and OnShowHint shows one
 * hint every half second until the shown count catches up.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMazeControl : MazeControl, IGameStatusHandler {
	public enum MazeStatus {
		Idle,		// 非選択状態
		Selected	// 選択状態
	}
	protected List<MazePartControl> _partCtlList = new List<MazePartControl>();
	protected List<HintPartControl> _hintCtlList = new List<HintPartControl>();

	protected int _hintCnt;//ヒント表示回数
	/// <summary>
	/// _hintCnt counts hints already shown and never passes this count, which in turn never passes
	/// the hint list's length.
	/// </summary>
	protected int _reservedHintCnt;//リザーブ用//画面表示してないヒント（タッチしたら表示する）

	protected GameControl _gameCtl;
	protected MazeStatus _status;

	// 表示中のパーツ（ステージ外は非表示なので含まない）
	public List<MazePartControl> PartControlList {
		get{ return _partCtlList; }
	}

	// 表示中のヒントパーツ（ステージ外は非表示なので含まない）
	public List<HintPartControl> HintControlList {
		get{ return _hintCtlList; }
	}

	public int HintCnt {
		get { return _hintCnt; }
	}

	public int ReservedHintCnt {
		get { return _reservedHintCnt; }
	}

	public MazeStatus Status {
		get { return _status; }
		set{ UpdateStatus (value); }
	}

	protected override void Awake() {
		StageData stageData = DataManager.Instance.SelectedStageData();

		// マテリアルの状態を初期化する
		UpdateColor(stageData.BaseColor);
		UpdateTexture(stageData.StageId);
	}

	private void OnEnable() {
		GameObject gameObj = GameObject.FindWithTag("GameController");
		if (gameObj != null) {
			_gameCtl = gameObj.GetComponent<GameControl>();
			_gameCtl.OnUpdateStatus.AddListener(OnUpdateGameStatus);
		}
	}

	private void OnDisable(){
		_gameCtl.OnUpdateStatus.RemoveListener(OnUpdateGameStatus);
	}

	private void Start() {

		//カメラの位置調整
		GameCameraControl camCtl = Camera.main.GetComponent<GameCameraControl>();
		if (camCtl != null) {
			// With bounds 5 x 3 x 4 this gives 7, which stays 7 and is used as the camera size.
			// With a largest side of 8 it gives 10, raised to 11 by the step below.
			float maxSize = Mathf.Max( Mathf.Max(_bounds.size.x, _bounds.size.y), _bounds.size.z) + 2;
			Debug.Log("maxsize: " + maxSize);

			// 9以上の面積は厳しいので、カメラをもう1つ引く
			if (9 <= maxSize) {
				maxSize++;
			}

			// 6未満の面積は近いので最低値を設定する
			maxSize = Mathf.Max(maxSize, 6);

			// outの時に少し大きくしてから、、inの時に調整後のサイズにする
			camCtl.UpdateSize(maxSize + 1, false);
			camCtl.UpdateSize(maxSize, true);
		}

		//初期化
		UpdatePartListBySurface(MazeSurface.Top);

		// indexが小さい順に並び変える
		_hintCtlList.Sort((a, b) => a.Index - b.Index);
	}

	private void Update() {
	}

	// 引数で指定された面を表向きにする
	public void UpdatePartListBySurface(MazeSurface surface) {
		for (int i = 0; i < _partCtlList.Count; i++) {
			MazePartControl partCtl = _partCtlList[i];

			partCtl.UpdateBySurface(surface);
		}
	}

	public void UpdatePartListByGameStatus(GameStatus status) {
		for (int i = 0; i < _partCtlList.Count; i++) {
			MazePartControl partCtl = _partCtlList[i];
			partCtl.UpdateByGameStatus(status);
		}
	}

	protected void PausePartList() {
		for (int i = 0; i < _partCtlList.Count; i++) {
			MazePartControl partCtl = _partCtlList[i];
			partCtl.Pause();
		}
	}

	protected void ResumePartList() {
		for (int i = 0; i < _partCtlList.Count; i++) {
			MazePartControl partCtl = _partCtlList[i];
			partCtl.Resume();
		}
	}

	public virtual void UpdateByGameStatus(GameStatus status) {
		// HACK: AmbientColor用に利用
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0,
			"to", 0.13f,
			"time", 2f,
			"easeType", "easeOutQuad",
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdateAmbientPower"
		));
	}

	protected void UpdateStatus(MazeStatus status) {
		if (_status == status) {
			return;
		}
		_status = status;

		switch (_status) {
		case MazeStatus.Selected:
			// 面の色を濃くする

			if(_sharedMaterial != null) {
				// The early return above means the material is set only when the status actually
				// changes.
				_sharedMaterial.SetFloat("_AmbientPower", 0.1f);
			}
			break;

		default:
			if(_sharedMaterial != null) {
				_sharedMaterial.SetFloat("_AmbientPower", 0);
			}
			break;
		}
	}

	public bool IsShowHint() {
		// HACK: まだ見えていないHintの数が1個以下にはならないように制限する
		bool isShow = _reservedHintCnt + 1 <= _hintCtlList.Count;
		return isShow;
	}

	public void ShowHint() {
		if (!IsShowHint()) {
			return;
		}
		// A reveal chain that is still running shows the newly reserved hints too.
		bool isShowing = _hintCnt < _reservedHintCnt;
		// ヒント部品がタッチ済ならばShowをスキップする
		for (int i = _reservedHintCnt; i < _hintCtlList.Count; i++) {
			HintPartControl partCtl = _hintCtlList[i];

			_reservedHintCnt++;

			if (!partCtl.IsTouched) {
				break;
			}
		}

		// A new chain starts only if none is running; a running chain sees the raised reserved
		// count through the check at the end of OnShowHint.
		if (!isShowing) {
			OnShowHint();
		}
	}

	protected void OnShowHint() {
		int i = _hintCnt;
		HintPartControl partCtl = _hintCtlList [i];
		partCtl.Show ();

		_hintCnt++;

		// サウンド:Hint
		SoundHint();

		// 現在の表示カウントよりリザーブカウントが大きかったら表示する
		if (_hintCnt < _reservedHintCnt) {
			// Called again by name, so hints appear half a second apart until _hintCnt reaches
			// _reservedHintCnt.
			Invoke ("OnShowHint", 0.5f);
		}
	}

	protected void SoundHint() {
		Constants.SoundType soundType = Constants.SoundType.Hint5;
		// _hintCnt has already been incremented, so 1 is the first hint; the fifth hint and every
		// later one use Hint5.
		switch(_hintCnt){
		case 1:
			soundType = Constants.SoundType.Hint1;
			break;
		case 2:
			soundType = Constants.SoundType.Hint2;
			break;
		case 3:
			soundType = Constants.SoundType.Hint3;
			break;
		case 4:
			soundType = Constants.SoundType.Hint4;
			break;
		default:
			soundType = Constants.SoundType.Hint5;
			break;
		}
		Singleton<SoundManager>.Instance.PlaySound(soundType);
	}
		
	// HACK: iTween利用でリフレクション経由で呼ばれる（AmbientColor用）
	public void OnUpdateAmbientPower(float power) {
		if (_sharedMaterial != null) {
			_sharedMaterial.SetFloat("_AmbientPower", power);
		}
	}

	public void OnUpdateGameStatus(GameStatus status) {
		// HACK: 各ゲーム側のStatusに応じてPlayer/Partsを更新する

		switch (status) {
		case GameStatus.Init:
			break;

		case GameStatus.Play:
			UpdatePartListByGameStatus(status);
			ResumePartList();
			break;

		case GameStatus.Pause:
			UpdatePartListByGameStatus(status);
			PausePartList();
			break;

		case GameStatus.Result:
			UpdatePartListByGameStatus(status);
			UpdateByGameStatus(status);
			break;

		case GameStatus.AdsReady:
			UpdatePartListByGameStatus(status);
			PausePartList();
			break;
		}
	}
}
