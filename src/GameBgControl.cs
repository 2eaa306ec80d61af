/*
 * Colours the skybox from the selected stage's base colour on Awake. When the game reaches the
 * Result status, it brightens the sky by tweening both gradient colours toward white.
 */
using UnityEngine;

public class GameBgControl : BgControl {
	protected Color _bgTopColor = Color.white;
	protected Color _bgBottomColor = Color.white;

	#region MonoBehaviour
	protected override void Awake () {
		base.Awake();
		
		StageData stgData = Singleton<DataManager>.Instance.SelectedStageData();
		UpdateColor(stgData.BaseColor);
	}
	#endregion

	#region 非公開

	public void OnUpdateBg(float rate){
		// Lerps from the snapshot taken at Result; at the final rate of 0.16, a black colour
		// becomes (0.16, 0.16, 0.16).
		_material.SetColor(STR_COLOR_TOP, Color.Lerp(_bgTopColor, Color.white, rate));
		_material.SetColor(STR_COLOR_BOTTOM, Color.Lerp(_bgBottomColor, Color.white, rate));
		
		RenderSettings.skybox = _material;
	}
	#endregion

	public void OnUpdateGameStatus(GameStatus status){
		// Statuses other than Result leave the background unchanged.
		switch(status){
		case GameStatus.Result:
			// Snapshots the current colours so that each tween step lerps from a fixed start
			// instead of compounding.
			_bgTopColor = _material.GetColor(STR_COLOR_TOP);
			_bgBottomColor = _material.GetColor(STR_COLOR_BOTTOM);
			
			iTween.ValueTo (gameObject, iTween.Hash(
				"from", 0,
				"to", 0.16f,
				"time", 2f,
				"easeType", "easeOutQuad",
				"onupdatetarget", gameObject,
				"onupdate", "OnUpdateBg"
			));
			break;
		}
    }
}
