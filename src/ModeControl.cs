/*
 * Switches the mode screen between its top panel and its mode panel through their CanvasGroups.
 * UpdateView forwards a stage-selection change to the maze, player and background controllers. The
 * camera is zoomed in slowly from start.
 */
using UnityEngine;

[RequireComponent(typeof(ModeBgControl))]
public class ModeControl : MonoBehaviour {
	[SerializeField]
	protected RectTransform _topUITf;
	[SerializeField]
	protected RectTransform _modeUITf;
	[SerializeField]
	protected RectTransform _noViewTf;
	[Space(20)]
	[SerializeField]
	protected ModeMazeControl _mazeCtl;
	[SerializeField]
	protected ModePlayerControl _playerCtl;

	protected ModeBgControl _bgCtl;
	
	private void Awake()
	{
		_bgCtl = GetComponent<ModeBgControl>();
		// Runs in Awake so that only the top panel is visible and clickable from the first frame.
		OnGotoTop ();
	}
	
	private void Start () {
		// Shrinks the orthographic size from 7 to 5 over 20 s, which zooms in gradually; iTween
		// calls OnUpdateCameraSize each frame.
		iTween.ValueTo(gameObject, iTween.Hash("from", 7f, "to", 5f, "time", 20f, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateCameraSize"));
	}
	
	private void Update () {
	}

	public void UpdateView()
	{
		_mazeCtl.UpdateView ();
		_playerCtl.UpdateView ();
		_bgCtl.UpdateView ();
	}

	public void OnGotoTop()
	{
		UpdateUI (ModeStatus.Top);
	}

	public void OnGotoMode()
	{
		UpdateUI (ModeStatus.Mode);
	}

	public void OnGotoDetail()
	{
		UpdateUI (ModeStatus.Detail);
	}

	public void UpdateUI(ModeStatus status)
	{
		CanvasGroup cg01 = _topUITf.GetComponent<CanvasGroup> ();
		CanvasGroup cg02 = _modeUITf.GetComponent<CanvasGroup> ();
		// Both groups are hidden first, so a status that is neither Top nor Mode, such as Detail,
		// leaves both invisible and ignoring input.
		cg01.alpha = 0f;
		cg01.blocksRaycasts = false;
		cg02.alpha = 0f;
		cg02.blocksRaycasts = false;
		
		switch (status) {
		case ModeStatus.Top:
			cg01.alpha = 1f;
			cg01.blocksRaycasts = true;
			break;
		case ModeStatus.Mode:
			cg02.alpha = 1f;
			cg02.blocksRaycasts = true;
			break;
		}
	}

	protected void OnUpdateCameraSize(float size)
	{
		Camera.main.orthographicSize = size;
	}
}
