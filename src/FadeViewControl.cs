/*
 * Fades a UI view by driving its CanvasGroup alpha through the Threshold property. Play tweens the
 * threshold between 0 and 1 with iTween, with the direction chosen by IsFlip. It fires OnStart as
 * soon as the tween is launched and OnComplete when the tween ends.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(Image))]
public class FadeViewControl : MonoBehaviour {
	protected const float MIN_THRESHOLD = 0f;
	protected const float MAX_THRESHOLD = 1f;

	[SerializeField, Range(MIN_THRESHOLD,MAX_THRESHOLD)]
	protected float _threshold;
	[SerializeField]
	protected float _duration = 0.5f;
	[SerializeField]
	protected bool _isFlip;
	public UnityEvent OnStart;
	public UnityEvent OnComplete;

	protected CanvasGroup _canvasGrp;

	#region プロパティ
	public float Duration{
		get{ return _duration; }
		set{ _duration = value; }
	}

	public float Threshold{
		get{ return _threshold; }
        set{ UpdateThreshold(value); }
	}

	public bool IsFlip{
		get { return _isFlip; }
		set { _isFlip = value; }
	}
	#endregion

	#region MonoBehaviour
	protected void Awake(){
		_canvasGrp = GetComponent<CanvasGroup>();
		// Reapplies the serialized value so the CanvasGroup shows the inspector threshold from the
		// first frame.
		Threshold = _threshold;
	}

	// Use this for initialization
	protected void Start () {
	}
	
	// Update is called once per frame
	protected void Update () {
	}
	#endregion

	#region 非公開
	protected void UpdateThreshold(float threshold){
		// Values outside 0..1 are clamped; for example, 1.4 becomes 1 and −0.2 becomes 0.
		_threshold = Mathf.Clamp (threshold, MIN_THRESHOLD, MAX_THRESHOLD);
		_canvasGrp.alpha = _threshold;
	}

	public void Play(){
        // Unflipped, the view fades in from 0 to 1; flipped, it fades out from 1 to 0, whatever
        // the current threshold is.
        float from = (_isFlip) ? 1f : 0f;
        float to = (_isFlip) ? 0f : 1f;
        
        iTween.ValueTo (gameObject, iTween.Hash(
			"from", from, 
			"to", to,
			"time", _duration, 
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdateFade",
			"oncomplete", "OnCompleteFade"
		));

        if (OnStart != null) {
            // Invoked right after the tween is started, not after it finishes.
            OnStart.Invoke();
        }
    }

	public void OnUpdateFade(float threshold){
		// Goes through the property so each tween step is clamped and written to the CanvasGroup.
		Threshold = threshold;
	}

	public void OnCompleteFade(){
        if (OnComplete != null) {
            OnComplete.Invoke();
        }
    }
	#endregion
}
