/*
 * Tints the background with the newest stage's base color at start. UpdateView then tweens that
 * color over 0.3 s to the selected stage's color.
 */
using UnityEngine;

public class ModeBgControl : BgControl {
	protected void Start()
	{
		StageData st = Singleton<DataManager>.Instance.NewestStageData ();
		UpdateColor (st.BaseColor);
	}

	public void UpdateView()
	{
		StageData st = Singleton<DataManager>.Instance.SelectedStageData ();
		Color cl = st.BaseColor;
		iTween.ValueTo(gameObject, iTween.Hash("from", _baseClr, "to", cl, "time", 0.3f, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "UpdateColor"));
	}
}
