/*
 * Turns a stream of pointer positions into per-call drag deltas. The first OnPointerDown only
 * records the position and shows the control image at half alpha; later calls store the movement
 * since the previous call in MovePosition. OnPointerUp clears both and hides the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotationBtnControl : MonoBehaviour {
	// Serializable Fields
	[SerializeField]
	protected Image _controlImg;
	
	// Protected Fields
	protected bool _isTouch;
	protected Vector2 _lastTouchPos 	= Vector2.zero;
	protected Vector2 _movePos			= Vector2.zero;
	
	// Properties
	public bool IsTouch {
		get { return _isTouch; }
	}
	
	public Vector2 MovePosition {
		get { return _movePos; }
	}
	
	// @ Default Methods
	void Awake () {
		// @ Update Color & Hide
		Color color = _controlImg.color;
		color.a = 0f;
		_controlImg.color = color;
	}
	
	// Use this for initialization
	void Start () {	}
	
	public void OnPointerDown(Vector2 pos) {
		// Calc MovePos
		if( _isTouch ) {
			// E.g. a previous position of (100, 200) and a new one of (110, 195) give a
			// MovePosition of (10, -5).
			Vector2 gap 	= pos - _lastTouchPos;
			_movePos 		= gap;
			_lastTouchPos 	= pos;
		}
		else {
			_lastTouchPos		= pos;
			_isTouch 			= true;
			
			// @ Update Control Color
			Color color = _controlImg.color;
			color.a 			= 0.5f;
			_controlImg.color 	= color;
		}
	}
	
	public void OnPointerUp() {
		if( !_isTouch ) return;
		_isTouch 			= false;
		_movePos 			= Vector2.zero;
		_lastTouchPos 	= Vector2.zero;
		
		// @ Update Control Color
		Color color = _controlImg.color;
		color.a 			= 0f;
		_controlImg.color 	= color;
	}
}
