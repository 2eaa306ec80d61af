/*
 * Tracks whether a CanvasGroup-backed UI element is shown (IN) or hidden (OUT), and subclasses
 * override Fadein and Fadeout to animate the change. Awake caches the CanvasGroup and
 * RectTransform, so setting Visible before Awake only stores the flag and does not touch the
 * canvas.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class FadeControl : MonoBehaviour {
	// Serializable Fields
	[SerializeField]
	protected PopupStatus _status;
	
	// Protected Variables
	protected CanvasGroup _canvasGrp;
	protected RectTransform _rectTf;
	
	// Protected Fields
	protected bool _visible = true;
	protected bool _fadeEnable = true;
	
	// Property
	public virtual PopupStatus Status {
		get {
			return _status;
		}
	}
	
	public bool Visible {
		get {
			return _visible;
		}
		set {
			_visible = value;
			
			// Update Canvas
			if( _canvasGrp != null ) {
				_canvasGrp.alpha = _visible ? 1 : 0;
				_canvasGrp.blocksRaycasts = _visible;
			}
		}
	}
	
	public bool FadeEnable {
		get {
			return _fadeEnable;
		}
		set {
			_fadeEnable = value;
		}
	}
	
	// Default Methods
	protected virtual void Awake() {
		_canvasGrp	= GetComponent<CanvasGroup>();
		_rectTf 	= GetComponent<RectTransform>();
	}

	// Use this for initialization
	protected virtual void Start () {
		// An element serialized as IN is pushed out without animation at start; because Fadeout is
		// virtual, a subclass override runs here.
		if( _status == PopupStatus.IN ) {
			Fadeout(false);
		}
	}
	
	// Public Methods
	public virtual void Fadein(bool isAnim = true) {
		// With fading disabled, Fadein leaves the status as it is; Fadeout has no such check.
		if( !_fadeEnable ) return;
		
		// Update Status
		_status = PopupStatus.IN;
	}
	
	public virtual void Fadeout(bool isAnim = true) {
		// Update Status
		_status = PopupStatus.OUT;
	}
}
