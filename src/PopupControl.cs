/*
 * Slides a UI panel between its authored position and an offscreen position with iTween, on top of
 * FadeControl's status and visibility. Awake computes the offscreen target from the root canvas
 * height and the panel height. Fadein makes the panel visible and then moves it in; Fadeout moves
 * it out, and OnCompleteMove hides it when the move ends. Any running tween on the object is
 * stopped first.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class PopupControl : FadeControl {
	// Serializable Fields
	[SerializeField]
	protected PopupPositionType _positionType = PopupPositionType.TOP;
	
	// Protected Variables
	protected static RectTransform _rootTf = null;
	
	protected Vector2 _inPos = Vector2.zero;
	protected Vector2 _outPos = Vector2.zero;
	
	// @ Default Methods
	protected override void Awake() {
		base.Awake();
		
		// @ Get Root
		if( _rootTf == null ) {
			_rootTf = transform.root.GetComponent<RectTransform>();
		}
		
		// @ Calc Main In / Out
		float margin = 50f;
		_inPos = _rectTf.anchoredPosition;
		switch(_positionType) {
		case PopupPositionType.TOP:
			_outPos = new Vector2(0f, _rootTf.sizeDelta.y * 0.5f + _rectTf.sizeDelta.y * 0.5f + margin);
			break;
		case PopupPositionType.BOTTOM:
			_outPos = new Vector2(0f, -(_rootTf.sizeDelta.y * 0.5f + _rectTf.sizeDelta.y * 0.5f + margin));
			break;
		// NONE gets the top position, but Fadein and Fadeout never animate it; they jump straight
		// to the end point.
		case PopupPositionType.NONE:
			_outPos = new Vector2(0f, _rootTf.sizeDelta.y * 0.5f + _rectTf.sizeDelta.y * 0.5f + margin);
			break;
		}
	}
	
	// @ Public Methods
	public override void Fadein(bool isAnim = true) {
		if( !_fadeEnable ) return;
		
		// Update Status
		base.Fadein(isAnim);
		Visible = true;
		
		Vector2 start = _rectTf.anchoredPosition;
		Vector2 end = _inPos;
		
		iTween.Stop(gameObject);
		
		if( isAnim && _positionType != PopupPositionType.NONE ) {
			OnUpdateMove(start);
			
			// @ Animation
			iTween.ValueTo( gameObject , iTween.Hash (
				"from" , start,
				"to" , end,
				"time" , 0.3f,			
				"easeType" , "easeOutQuad" ,
				"onupdatetarget" , gameObject,
				"onupdate" , "OnUpdateMove"
			) );
		}
		else {
			OnUpdateMove(end);
		}
	}
	
	public override void Fadeout(bool isAnim = true) {
		// Update Status
		base.Fadeout(isAnim);
		
		Vector2 start = _rectTf.anchoredPosition;
		Vector2 end = _outPos;
		
		iTween.Stop(gameObject);

		if( isAnim && _positionType != PopupPositionType.NONE  ) {
			// @ Animation
			iTween.ValueTo( gameObject , iTween.Hash (
				"from" , start,
				"to" , end,
				"time" , 0.3f,			
				"easeType" , "easeInQuad" ,
				"onupdatetarget" , gameObject,
				"onupdate" , "OnUpdateMove",
				"oncomplete" , "OnCompleteMove"
			) );
		}
		else {
			// Without animation the panel is hidden immediately.
			OnUpdateMove(end);
			OnCompleteMove();
		}
	}

	public virtual void OnUpdateMove(Vector2 pos) {
		_rectTf.anchoredPosition = pos;
	}
	
	public virtual void OnCompleteMove() {
		Visible = false;
	}
}
