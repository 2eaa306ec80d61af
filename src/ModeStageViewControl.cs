/*
 * Lays out the stage buttons under this object as a vertical column inside a scroll content and
 * scrolls to the current stage on Start. UpdateView then refreshes each button and scrolls to a
 * newly released stage. Button size 140 and padding 20 appear in both methods, so one step between
 * buttons is 160 units and the two places must change together.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModeStageViewControl : MonoBehaviour
{
	#region コンテンツ
	[SerializeField] protected RectTransform	_contentTf;
	#endregion

	#region キャッシュ
	protected List<ModeStageBtnControl>	_stageBtlCtlList	= new List<ModeStageBtnControl>();
	#endregion

	#region パラメータ
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		_stageBtlCtlList.AddRange(transform.GetComponentsInChildren<ModeStageBtnControl>());
	}
	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		// スクロールエリアの更新
		DataManager dataMng		= Singleton<DataManager>.Instance;
		RectTransform rootTf		= transform.root.GetComponent<RectTransform>();
		Vector2 rootSize			= rootTf.sizeDelta;
		Vector2 btnSize			= new Vector2(140f, 140f);
		float padding				= 20f;
		int count					= _stageBtlCtlList.Count;
		Vector2 contentSize		= rootSize - btnSize;
		// Example with a 750×1334 root and 5 buttons: height 1334-140+700+80 = 1974, offset y
		// (1974-1334)/2 = 320, so button i sits at 320-160·i.
		contentSize.y				+= btnSize.y * count + padding * Mathf.Max(count-1, 0);
		_contentTf.sizeDelta		= contentSize;
		Vector2 offset				= new Vector2(0, (contentSize.y - rootSize.y) * 0.5f);
		int currentStageIndex		= 0;
		for (int i = 0; i < _stageBtlCtlList.Count; i++) {
			ModeStageBtnControl stageBtlCtl	= _stageBtlCtlList[i];
			RectTransform btnTf		= _stageBtlCtlList[i].GetComponent<RectTransform>();
			Vector2 pos				= offset;
			pos.y					-= btnSize.y * i + padding * i;
			btnTf.anchoredPosition		= pos;

			if (stageBtlCtl.StageId == dataMng.Game.StageId) {
				currentStageIndex		= i;
			}
		}
		float directY				= (btnSize.y + padding) * currentStageIndex;
		// Content is scrolled 160 units per index so the current stage's button comes into view;
		// no match leaves index 0.
		OnMoveContentView(directY);
	}
	/// <summary>
	/// ビュー更新
	/// </summary>
	public void UpdateView()
	{
		DataManager dataMng	= Singleton<DataManager>.Instance;
		int activateStage	= 0;
		for (int i = 0; i < _stageBtlCtlList.Count; i++) {
			ModeStageBtnControl btnCtl	= _stageBtlCtlList[i];
			StageData stageData			= dataMng.GetStageData(btnCtl.StageId);
			if (stageData.IsReleaseAnim) {
				btnCtl.UpdateView(0.5f);
				activateStage				= i;
			} else {
				btnCtl.UpdateView(0);
			}
		}
		// Only the last released-animation index in list order is kept and index 0 never scrolls;
		// the 0.5 s tween delay matches the delay given to that button.
		if (0 < activateStage) {
			Vector2 btnSize		= new Vector2(140f, 140f);
			float padding			= 20f;

			float fromY			= _contentTf.anchoredPosition3D.y;
			float toY				= (btnSize.y + padding) * activateStage;
			iTween.Stop(gameObject);
			iTween.ValueTo(gameObject, iTween.Hash("from", fromY, "to", toY, "time", 0.4f, "delay", 0.5f, "easeType", "easeInOutQuad", "onupdatetarget", gameObject, "onupdate", "OnMoveContentView"));
		}
	}
	protected void OnMoveContentView(float y)
	{
		Vector3 pos				= _contentTf.anchoredPosition3D;
		pos.y					= y;
		_contentTf.anchoredPosition3D	= pos;
	}
}
