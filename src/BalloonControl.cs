/*
 * Keeps a UI balloon pinned over a target and fades it and its arrow or check mark in and out
 * through Animator triggers. Start resolves the target once, taking the serialized Transform if
 * set and otherwise searching the scene by name, and Update then repositions the balloon every
 * frame. Show, ShowArrow, ShowCheck and Hide share the _isShow flag, so the balloon body fades
 * only when its visibility changes, while the arrow and check swap on every call.
 */
using UnityEngine;

public class BalloonControl : MonoBehaviour {
	[SerializeField]
	protected string _targetName;
	[SerializeField]
	protected Transform _targetTf;
	protected RectTransform _targetRectTf;
	protected RectTransform _rootTf;
	protected RectTransform _tf;
	protected Animator _anim;

	[SerializeField]
	protected Vector2 _offsetPos = Vector2.zero;
	[SerializeField]
	protected Animator _arrowAnim;
	[SerializeField]
	protected Animator _checkAnim;
	
	protected bool _isShow;
	
	#region MonoBehaviour
	protected void Awake(){
		_tf = gameObject.GetComponent<RectTransform>();
		_anim = gameObject.GetComponent<Animator>();
	}
	
	// Use this for initialization
	protected void Start () {
		_rootTf = this.transform.root.GetComponent<RectTransform>();
		
		// The name search runs only when no Transform was assigned and a non-empty name is set; if
		// no object is found, the balloon never moves.
		if(_targetTf == null && _targetName != null && 0 < _targetName.Length){
			GameObject targetObj = GameObject.Find(_targetName);
			if(targetObj != null) _targetTf = targetObj.transform;
		}
		
		// A RectTransform target is treated as a UI element, and Update copies its anchored
		// position directly.
		if(_targetTf != null) _targetRectTf = _targetTf.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	protected void Update () {
		Vector3 pos = Vector3.zero;
		bool hasTarget = false;
		if(_targetRectTf != null){
			pos = _targetRectTf.anchoredPosition3D;
			hasTarget = true;
		} else if(_targetTf != null){
			// sizeDelta is a Vector2, so rootSize.z is 0 and the computed z is always 0.
			Vector3 rootSize = _rootTf.sizeDelta;
			
			pos = Camera.main.WorldToViewportPoint(_targetTf.position);
			// Maps viewport 0..1 onto canvas units centred on the root; with a 1280x720 root,
			// viewport (0.75, 0.5) becomes (320, 0).
			pos = new Vector3(
				(pos.x * rootSize.x) - (rootSize.x * 0.5f), 
				(pos.y * rootSize.y) - (rootSize.y * 0.5f), 
				pos.z * rootSize.z);
			
			hasTarget = true;
		}
		
		// With no target, the balloon keeps its last position.
		if(hasTarget){
			pos.x += _offsetPos.x;
			pos.y += _offsetPos.y;
			_tf.anchoredPosition3D = pos;
		}
	}
	#endregion
	
	protected void Show(){
		// Repeated Show calls fire Fadein only once until Hide clears the flag.
		if(!_isShow){
			_anim.SetTrigger("Fadein");
		}
		_isShow = true;
	}
	
	public void Hide(){
		if(!_isShow) return;
		
		_anim.SetTrigger("Fadeout");
		_arrowAnim.SetTrigger("Fadeout");
		_checkAnim.SetTrigger("Fadeout");
		
		_isShow = false;
	}
	
	public void Hide(float delay){
		// Calls the parameterless Hide by name after delay seconds.
		Invoke("Hide", delay);
	}
	
	public void ShowArrow(){
		// The check fades out before the arrow fades in, so only one marker is shown.
		_checkAnim.SetTrigger("Fadeout");
		Show();
		_arrowAnim.SetTrigger("Fadein");
	}
	
	public void ShowCheck(){
		_arrowAnim.SetTrigger("Fadeout");
		Show();
		_checkAnim.SetTrigger("Fadein");
	}
	
	public void Resume(){
		_anim.speed = 1;
		_arrowAnim.speed = 1;
		_checkAnim.speed = 1;
	}
	
	public void Pause(){
		// Speed 0 freezes all three animators where they are; Resume sets speed back to 1.
		_anim.speed = 0;
		_arrowAnim.speed = 0;
		_checkAnim.speed = 0;
	}
}
