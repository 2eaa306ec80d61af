/*
 * Implements an on-screen joystick whose frame appears where the pointer first goes down and whose
 * pad follows later pointer positions within a fixed radius. OnPointerDown handles both the press
 * and every drag update, branching on _isTouch, and OnPointerUp resets the input. Readers get a
 * unit direction rotated by Angle and a 0..1 magnitude, which InputPosition combines.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirectionBtnControl : MonoBehaviour {
	protected bool _isTouch;
	[SerializeField]
	protected float _angle;
    [Space(20)]
    [SerializeField]
	protected GameObject _tapEffectPrefab;
	[SerializeField]
	protected GameObject _controlObj;
	[SerializeField]
	protected GameObject _baseObj;
	protected float _moveLength;
    protected float _magnitude;
    protected Vector2 _defaultPos = Vector2.zero;
	protected Vector2 _lastTouchPos = Vector2.zero;
	protected Vector2 _normalizedPos = Vector2.zero;
	protected Animator _frameAnim;
	protected Animator _padAnim;

	public bool IsTouch{
		get{ return _isTouch; }
	}

    public float Angle{
        get{ return _angle; }
        set{ _angle = value; }
    }

	public Vector2 NormalizedPosition{
        // The direction is stored unrotated and is rotated by _angle on each read.
        get{ return CalcRotate(_normalizedPos, _angle); }
    }

    public float Magnitude{
        get{ return _magnitude; }
    }
	
	public Vector2 InputPosition(){
		// Scales the rotated unit direction by the 0..1 magnitude, so a drag to the full radius
		// yields length 1.
		return NormalizedPosition * _magnitude;
	}

	#region MonoBehaviour
	protected void Awake () {
		Image frameImage = _baseObj.GetComponent<Image>();
		Image padImage = _controlObj.GetComponent<Image>();
		
		// Both images start fully transparent, so nothing shows before the first touch fades them
		// in.
		frameImage.color = new Color(1,1,1,0);
        padImage.color = new Color(1,1,1,0);
        
        _frameAnim = _baseObj.GetComponent<Animator>();
        _padAnim = _controlObj.GetComponent<Animator>();
	}

	// Use this for initialization
	protected void Start () {
		RectTransform rootTf = this.transform.root.GetComponent<RectTransform>();
        var rootSize = rootTf.sizeDelta;
        // Converts a 46-unit canvas radius into screen pixels; with a 1920-pixel screen and a
        // 960-wide root, the pad travels at most 92 pixels.
        _moveLength = 46 * (Screen.width / rootSize.x);

        Image frameImage = _baseObj.GetComponent<Image>();
		Image padImage = _controlObj.GetComponent<Image>();
		
        frameImage.color = new Color(1,1,1,0);
        padImage.color = new Color(1,1,1,0);
	}
	#endregion

	#region 非公開メソッド
	public void OnFadeout(float alpha){
	}

	public void OnPointerDown(Vector2 pos){
		Vector2 newPos = pos;

		if(_isTouch){
			Vector2 v = newPos - _defaultPos;
			// The distance is clamped to the radius and then scaled to 0..1: with a 92-pixel
			// radius, a 46-pixel drag gives 0.5 and a 200-pixel drag gives 1.
			float m = Mathf.Min(v.magnitude, _moveLength) / _moveLength;
			_normalizedPos = v.normalized;
            _magnitude = m;

            RectTransform padTf = _controlObj.GetComponent<RectTransform>();
			// The pad sits along the drag direction at the clamped distance, so it never leaves
			// the frame's radius.
			padTf.position = _defaultPos + (_normalizedPos * (_magnitude * _moveLength));
		}	else {
			// The first press moves the frame and pad to the pointer and records that point as the
			// centre for later drags.
			_baseObj.transform.position = newPos;
			_controlObj.transform.position = newPos;
			_defaultPos = newPos;
			
			_isTouch = true;
            
            _frameAnim.SetTrigger("Fadein");
            _padAnim.SetTrigger("Fadein");
        }
    }
    
    public void OnPointerUp(){
		// A release without a prior press is ignored, so Fadeout is not triggered twice.
		if(!_isTouch){
			return;
		}
		
		_normalizedPos = Vector2.zero;
        _magnitude = 0;
        _isTouch = false;
		
        _frameAnim.SetTrigger("Fadeout");
        _padAnim.SetTrigger("Fadeout");
	}

	/// <summary>
	/// Rotates counter-clockwise by degrees; (1, 0) rotated by 90 becomes about (0, 1).
	/// </summary>
	public Vector2 CalcRotate(Vector2 vec, float degrees){
		Vector2 newVec = Vector2.zero;
		
		float rad = degrees * Mathf.Deg2Rad;
		newVec.x = vec.x * Mathf.Cos(rad) - vec.y * Mathf.Sin(rad);
		newVec.y = vec.x * Mathf.Sin(rad) + vec.y * Mathf.Cos(rad);
		
		return newVec;
	}
	#endregion
}
