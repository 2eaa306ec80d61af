/*
 * Collects the number buttons under this object once in Awake and refreshes them together. Buttons
 * with a pending release or clear animation get growing 0.25 s delays so their fade-ins play one
 * after another.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModeStageNoViewControl : MonoBehaviour
{
	#region キャッシュ
	protected List<ModeStageNoBtnControl> _noBtlCtlList	= new List<ModeStageNoBtnControl>();
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		_noBtlCtlList.AddRange(transform.GetComponentsInChildren<ModeStageNoBtnControl>());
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
	public void UpdateView()
	{
		DataManager dataMng	= Singleton<DataManager>.Instance;
		StageData data		= dataMng.SelectedStageData();
		int animCount		= 0;
		for (int i = 0; i < _noBtlCtlList.Count; i++) {
			ModeStageNoBtnControl no		= _noBtlCtlList[i];
			StageNoData noData	= dataMng.GetStageNoData(data, no.NoId);
			// Flags must be read before the button's UpdateView, which clears them; the third
			// animated button in list order gets 0.5 s, while the others start at 0.
			if (noData.IsReleaseAnim || noData.IsClearAnim) {
				no.UpdateView(0.25f * animCount);
				animCount++;
			} else {
				no.UpdateView();
			}
		}
	}
}
