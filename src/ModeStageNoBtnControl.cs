/*
 * Drives one stage-number button. It reads the StageNoData for the current game stage and its
 * _noId from the DataManager singleton, sets animator triggers for the locked, released and
 * cleared states, and handles taps. The owning list view calls UpdateView with a stagger delay. A
 * pending release or clear animation is first shown in its old state, then faded in by a delayed
 * Invoke, and its flag is cleared so it plays once. Pointer down only animates released buttons.
 * Pointer up either records the number and starts the game scene through the ModeViewControl on
 * the object tagged UI, or shakes a locked button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ModeStageNoBtnControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	#region コンテンツ
	[SerializeField] protected Text	_noTxt;
	[SerializeField] protected Image	_clearImg;
	[SerializeField] protected Image	_lockImg;
	[SerializeField] protected Image	_bgImg;
	[SerializeField] protected Animator	_clearAnim;
	#endregion

	#region パラメータ
	[SerializeField] protected int		_noId;
	#endregion

	#region キャッシュ
	protected Button		_btn;
	protected Image		_img;
	protected RectTransform	_tf;
	protected Animator		_anim;
	/// <summary>
	/// Anchored position captured in Awake; RunShake swings around this x and ends on it, so a
	/// shake cut short by another still returns to the original spot.
	/// </summary>
	protected Vector3		_basePos = Vector3.zero;
	#endregion

	/// <summary>
	/// ID
	/// </summary>
	public int	NoId {
		get { return _noId; }
		set { _noId = value; }
	}
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		_tf		= GetComponent<RectTransform>();
		_btn		= GetComponent<Button>();
		_img		= GetComponent<Image>();
		_anim		= GetComponent<Animator>();
		_basePos	= _tf.anchoredPosition3D;
	}
	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
	}
	/// <summary>
	/// ビュー更新
	/// </summary>
	/// <param name="delay">演出開始までの時間</param>
	public void UpdateView(float delay=0)
	{
		// ステージなしの取得
		DataManager dataMng	= Singleton<DataManager>.Instance;
		StageNoData stageNoData	= dataMng.GetStageNoData(dataMng.Game.StageId, _noId);
		// Without data for this number the button keeps its current look.
		if (stageNoData == null) {
			return;
		}

		// 番号の更新
		_noTxt.text	= stageNoData.Name;

		// コンテンツ変更・アニメーション
		float time			= 0.5f + delay;
		// While a release or clear animation is pending the button first shows the locked or
		// uncleared state, so the fade-in invoked later visibly changes it.
		bool isRelease		= stageNoData.IsRelease;
		if (stageNoData.IsReleaseAnim) {
			isRelease		= false;
		}
		bool isClear		= stageNoData.IsClear;
		if (stageNoData.IsClearAnim) {
			isClear		= false;
		}
		if (isRelease) {
			_anim.SetTrigger("Release");
		} else {
			_anim.SetTrigger("Lock");
		}
		if (stageNoData.IsReleaseAnim) {
			// Fires 0.5 s plus the stagger after this call, e.g. delay 0.25 gives 0.75 s; Invoke
			// finds the method by its name string, so the two must match.
			Invoke("OnReleaseFadein", time);
			// Clearing the flag makes the next UpdateView show the final state directly.
			stageNoData.IsReleaseAnim	= false;
		}
		if (isClear) {
			_clearAnim.SetTrigger("On");
		} else {
			_clearAnim.SetTrigger("Off");
		}
		if (stageNoData.IsClearAnim) {
			Invoke("OnClearOnFadein", time);
			stageNoData.IsClearAnim	= false;
		}
	}
	protected void OnReleaseFadein()
	{
		_anim.SetTrigger("ReleaseFadein");
		Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Release);
	}
	protected void OnClearOnFadein()
	{
		_clearAnim.SetTrigger("OnFadein");
		Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.TutorialClear);
	}
	/// <summary>
	/// シェイク
	/// </summary>
	public void RunShake()
	{
		float baseX	= _basePos.x;
		float toX	= baseX + 5f;
		float toX2	= baseX - 5f;
		// Stopping first cancels a running shake. The four tweens go to +5, -5, +5 and back to
		// base over 0.05, 0.1, 0.1 and 0.05 s, with delays 0, 0.05, 0.15 and 0.25 so each starts
		// as the previous ends: 0.3 s in all.
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", baseX, "to", toX, "time", 0.05f, "delay", 0, "easeType", "easeInOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateMove"));
		iTween.ValueTo(gameObject, iTween.Hash("from", toX, "to", toX2, "time", 0.1f, "delay", 0.05f, "easeType", "easeInOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateMove"));
		iTween.ValueTo(gameObject, iTween.Hash("from", toX2, "to", toX, "time", 0.1f, "delay", 0.15f, "easeType", "easeInOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateMove"));
		iTween.ValueTo(gameObject, iTween.Hash("from", toX, "to", baseX, "time", 0.05f, "delay", 0.25f, "easeType", "easeInOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateMove"));
	}
	protected void OnUpdateMove(float x)
	{
		Vector3 pos			= _tf.anchoredPosition3D;
		pos.x				= x;
		_tf.anchoredPosition3D	= pos;
	}
	/// <summary>
	/// ボタンをタップした時の処理
	/// </summary>
	/// <param name="eventData">イベントデータ</param>
	public void OnPointerDown(PointerEventData eventData)
	{
		DataManager dataMng	= Singleton<DataManager>.Instance;
		StageNoData data	= dataMng.GetStageNoData(dataMng.Game.StageId, _noId);
		if (data != null && data.IsRelease) {
			// Leftover Normal or Up triggers are cleared so they cannot fire after the press.
			_anim.SetTrigger("Pressed");
			_anim.ResetTrigger("Normal");
			_anim.ResetTrigger("Up");
		}
	}
	/// <summary>
	/// ボタンを離した時の処理
	/// </summary>
	/// <param name="eventData">イベントデータ</param>
	public void OnPointerUp(PointerEventData eventData)
	{
		DataManager dataMng	= Singleton<DataManager>.Instance;
		StageNoData data	= dataMng.GetStageNoData(dataMng.Game.StageId, _noId);
		if (data != null) {
			if (data.IsRelease) {
				GameData gameData	= Singleton<DataManager>.Instance.Game;
				// The chosen number is stored in GameData before the scene change so the game
				// scene can read it.
				gameData.NoId = _noId;
				_anim.SetTrigger("Up");
				OSManager.Instance.RunFeedback(FeedbackType.Light);
				Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Tap);
				ModeViewControl modeViewCtl = GameObject.FindWithTag("UI").GetComponent<ModeViewControl>();
				modeViewCtl.GotoGameScene();
			} else {
				// Locked numbers only shake, vibrate and beep.
				RunShake();
				OSManager.Instance.RunFeedback(FeedbackType.Light);
				Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Beep);
			}
		}
	}
}
