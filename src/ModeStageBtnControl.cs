/*
 * Shows one stage button in a scrollable list: name, clear percentage, lock state and clear badge,
 * all read from DataManager by _stageId. Pending release or clear effects are played once, after a
 * short delay, and then their flags are reset. A tap on a released stage records it as the chosen
 * stage and opens the stage-number view. A tap on a locked stage shakes the button and beeps. Drag
 * events are passed on to the parent ScrollRect so the list still scrolls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ModeStageBtnControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {
	protected ModeViewControl _modeViewCtl;
	[SerializeField]
	protected Text _nameTxt;
	[SerializeField]
	protected Text _scoreTxt;
	[SerializeField]
	protected Image _lockImg;
	[SerializeField]
	protected Image _bgImg;
	[SerializeField]
	protected Animator _clearAnim;
	[SerializeField]
	protected int _stageId;
	protected bool _isDrag;
	protected bool _isDown;
	
	protected RectTransform _tf;
	protected Animator _anim;
	protected Vector3 _basePos = Vector3.zero;
	
	public int StageId {
		get { return _stageId; }
		set { _stageId = value; }
	}
	
	private void Awake () {
		_tf = GetComponent<RectTransform> ();
		_anim = GetComponent<Animator> ();
		// The anchored position at Awake is the rest position that RunShake returns to.
		_basePos = _tf.anchoredPosition3D;
		// Expects a GameObject tagged "UI" that carries a ModeViewControl.
		_modeViewCtl = UnityEngine.GameObject.FindWithTag ("UI").GetComponent<ModeViewControl> ();
	}
	
	private void Start () {
	
	}

	public void UpdateView(float delay=0)
	{
		StageData st = Singleton<DataManager>.Instance.GetStageData (_stageId);
		if (st == null) {
			return;
		}

		_nameTxt.text = st.Name;

		// Cleared count over total, as a percentage; the format rounds it to a whole number. For
		// example, 3 of 12 shows "25%".
		float per = ((float)st.GetClearCount() / (float)st.GetCount ()) * 100f;
		string str = string.Format ("{0:0.}%", per);
		_scoreTxt.text = str;

		float time = 0.5f + delay;
		bool isRelease = st.IsRelease;
		// While a release effect is pending, the button first shows Lock, so the fade-in can
		// reveal it later.
		if (st.IsReleaseAnim) {
			isRelease = false;
		}
		bool isClear = st.IsClear;
		if (st.IsClearAnim) {
			isClear = false;
		}
		if (isRelease) {
			_anim.SetTrigger("Release");
		} else {
			_anim.SetTrigger("Lock");
		}

		// Fires after 0.5 s plus the caller's delay. The flag is cleared at once, so later
		// refreshes go straight to Release.
		if (st.IsReleaseAnim) {
			Invoke("OnReleaseFadein", time);
			st.IsReleaseAnim = false;
		}

		if (isClear) {
			_clearAnim.SetTrigger("On");
		} else {
			_clearAnim.SetTrigger("Off");
		}

		if (st.IsClearAnim) {
			Invoke("OnClearOnFadein", time);
			// Cleared here so the clear fade-in plays only once.
			st.IsClearAnim = false;
		}
	}

	protected void OnReleaseFadein()
	{
		_anim.SetTrigger ("ReleaseFadein");
		Singleton<SoundManager>.Instance.PlaySound (Constants.SoundType.Release);
	}

	protected void OnClearOnFadein()
	{
		_clearAnim.SetTrigger ("OnFadein");
		Singleton<SoundManager>.Instance.PlaySound (Constants.SoundType.TutorialClear);
	}
	
	public void RunShake()
	{
		float baseX = _basePos.x;
		float toX = baseX + 5f;
		float toX2 = baseX - 5f;
		// Stops any running tweens on this object so that a repeated tap restarts the shake from
		// the rest position.
		iTween.Stop (gameObject);
		// Timeline: 0 to 0.05 s from the base to +5, 0.05 to 0.15 s to -5, 0.15 to 0.25 s back to
		// +5, and 0.25 to 0.30 s to the base.
		iTween.ValueTo(gameObject, iTween.Hash("from", baseX, "to", toX, "time", 0.05f, "delay", 0, "easeType", "easeInOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateMove"));
		iTween.ValueTo(gameObject, iTween.Hash("from", toX, "to", toX2, "time", 0.1f, "delay", 0.05f, "easeType", "easeInOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateMove"));
		iTween.ValueTo(gameObject, iTween.Hash("from", toX2, "to", toX, "time", 0.1f, "delay", 0.15f, "easeType", "easeInOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateMove"));
		iTween.ValueTo(gameObject, iTween.Hash("from", toX, "to", baseX, "time", 0.05f, "delay", 0.25f, "easeType", "easeInOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateMove"));
	}

	protected void RunRelease()
	{
		// Scales up to 1.1 after 0.5 s, then back to 1 at 0.6 s, for a 0.1 s pop.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.1f, "delay", 0.5f, "easeType", "easeOutQuad"));
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f, "delay", 0.6f, "easeType", "easeOutQuad"));
	}
	
	protected void OnUpdateMove(float x)
	{
		Vector3 v = _tf.anchoredPosition3D;
		v.x = x;
		_tf.anchoredPosition3D = v;
	}
	
	#region IPointerHandler
	public void OnPointerDown(PointerEventData eventData)
	{
		DataManager dt = Singleton<DataManager>.Instance;
		StageData st = dt.GetStageData (_stageId);
		// The pressed state applies only to released stages; _isDown records it so that
		// OnPointerUp can send the matching Up trigger.
		if (st.IsRelease) {
			_anim.SetTrigger ("Pressed");
			_anim.ResetTrigger ("Normal");
			_anim.ResetTrigger ("Up");
			_isDown = true;
		}
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{
		// A release that ends a drag is a scroll, not a tap, so it selects nothing.
		if (_isDrag) {
			return;
		}
		
		DataManager dt = Singleton<DataManager>.Instance;
		StageData st = dt.GetStageData (_stageId);
		if (st.IsRelease) {
			GameData gt = Singleton<DataManager>.Instance.Game;
			// Stores the tapped stage in the game data before the stage-number view opens.
			gt.StageId = _stageId;
			if (_isDown) {
				_anim.SetTrigger("Up");
				_isDown = false;
			}
			
			_modeViewCtl.ShowStageNoView ();
			OSManager os = OSManager.Instance;
			os.RunFeedback (FeedbackType.Light);
			Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Tap);
		} else {
			RunShake();
			OSManager os = OSManager.Instance;
			os.RunFeedback(FeedbackType.Light);
			Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Beep);
		}
	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		// This button receives the drag events, so they are forwarded to the parent ScrollRect to
		// keep the list scrolling.
		ScrollRect rt = GetComponentInParent<ScrollRect> ();
		rt.OnBeginDrag (eventData);
		// The Button is disabled while dragging so that the release does not also count as a
		// click; OnEndDrag turns it back on.
		GetComponent<Button> ().enabled = false;
		_isDrag = true;
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		ScrollRect rt = GetComponentInParent<ScrollRect> ();
		rt.OnDrag (eventData);
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		ScrollRect rt = GetComponentInParent<ScrollRect> ();
		rt.OnEndDrag (eventData);
		GetComponent<Button> ().enabled = true;
		_isDrag = false;
	}
	#endregion
}
