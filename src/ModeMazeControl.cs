/*
 * Colors and textures the maze from the newest stage at start and keeps it spinning. UpdateView
 * tweens its color and swaps its texture for the selected stage.
 */
using UnityEngine;

public class ModeMazeControl : MazeControl {
	protected float _angle;

	protected void Start()
	{
		StageData st = Singleton<DataManager>.Instance.NewestStageData ();
		UpdateColor (st.BaseColor);
		UpdateTexture (st.StageId);
		// One full turn every 60 s at constant speed, repeating forever.
		iTween.RotateAdd(gameObject, iTween.Hash("z", 360, "time", 60.0f, "easeType", "linear", "loopType", "loop"));
	}

	public void UpdateView()
	{
		StageData st = Singleton<DataManager>.Instance.SelectedStageData ();
		Color cl = st.BaseColor;
		iTween.ValueTo(gameObject, iTween.Hash("from", _baseClr, "to", cl, "time", 0.3f, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "UpdateColor"));
		UpdateTexture (st.StageId);
	}
	
	public void OnUpdateRotaion(float angle)
	{
		// Applies only the change since the previous call. For example, 30 followed by 45 rotates
		// by 15 degrees.
		float delta = angle - _angle;
		transform.rotation *= Quaternion.Euler(new Vector3(0, 0, delta));
		_angle = angle;
	}
}
