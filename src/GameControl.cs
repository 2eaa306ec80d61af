/*
 * Drives the game's overall status. On wake it additively loads the stage scene built from the
 * selected stage and number ids. On Start it sets Init, then switches to Play a tenth of a second
 * later. Each status change is stored and broadcast through the serialized event before the
 * status-specific work runs. On Result it marks the stage cleared, saves, and reports the clear to
 * analytics only the first time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// ゲームを制御するクラス.
/// </summary>
public class GameControl : MonoBehaviour {
	/// <summary>
	/// ステータス更新時に発行するイベント.
	/// </summary>
	[SerializeField]
	protected GameStatusEvent _onUpdateStatus = new GameStatusEvent();

	[SerializeField]
	protected GameUIControl _uiCtl;

	[SerializeField]
	protected Transform _stageTf;
	[SerializeField]
	protected GameStarsControl _starAllCtl;

	// 状態の保持.
	protected GameStatus _status;

	protected bool _isStageInit = false;

	/// <summary>
	/// ステータス更新時に発行するイベントを返す.
	/// </summary>
	public GameStatusEvent OnUpdateStatus {
		get { return _onUpdateStatus; }
	}

	/// <summary>
	/// ゲームステータスを返す.
	/// </summary>
	public GameStatus Status {
		get { return _status; }
	}

	private void Awake() {
		
		if (!_isStageInit) {
			GameData gameData = DataManager.Instance.Game;
			// Each id is zero-padded to three digits, so StageId 2 and NoId 5 give "Level002005".
			string stageName = string.Format("Level{0:000}{1:000}", gameData.StageId, gameData.NoId);
			SceneManager.LoadScene (stageName, LoadSceneMode.Additive);
			_isStageInit = true;
		}
	}

	private void Start () {
		UpdateStatus(GameStatus.Init);

		// OnPlay is called by name through Invoke, so renaming it silently stops the switch to
		// Play.
		Invoke("OnPlay", 0.1f);
	}

	private void OnPlay() {
		UpdateStatus(GameStatus.Play);
	}

	public void UpdateStatus(GameStatus status) {
		_status = status;

		DataManager dataMgr = Singleton<DataManager>.Instance;
		_onUpdateStatus.Invoke(_status);

		switch (_status) {
		case GameStatus.Init:
			StageNoData stageNoData = dataMgr.SelectedStageNoData();
			stageNoData.Play();
			break;

		case GameStatus.Play:
			break;

		case GameStatus.Pause:
			break;

		case GameStatus.Result:
			Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.GameClear);

			StageNoData stageNoData2 = dataMgr.SelectedStageNoData();
			// Read before Clear is called, so this reflects whether the stage was cleared before
			// this run.
			bool isFirstTime = !stageNoData2.IsClear;

			stageNoData2.Clear();

			// ステージクリア
			dataMgr.ReleaseStage(true);
			dataMgr.Save();

			if(isFirstTime)
			{
				string eventDetail = string.Format(
					Constants.ANA_STAGE_LBL_STAGE, 
					stageNoData2.ParentData.StageId,
					stageNoData2.NoId
				);
				AdsManager.Instance.Analytics.SendEvent(Constants.ANA_STAGE_CAT, Constants.ANA_STAGE_ACT_CLEAR, eventDetail, Constants.ANA_STAGE_VAL_STAGE);
			}
			break;
		}
	}
}
