/*
 * Adds press feedback to a UI Button: Animator triggers on pointer down and up, a light haptic and
 * a click sound. A button that is not interactable gets a horizontal shake and a beep instead.
 * Awake caches the components, and Start records the anchored position that the shake moves around
 * and returns to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// ボタン制御
/// </summary>
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Animator))]
public class BtnControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    // Effect sound type
    [SerializeField]
    protected Constants.SoundType _clickSoundType = Constants.SoundType.Tap;

    protected RectTransform _tf;
    protected Button _btn;
    protected Animator _anim;

    protected Vector3 _basePos = Vector3.zero;

    public Vector3 BasePosition {
        get {
            return _basePos;
        } set {
            _basePos = value;
        }
    }

	void Awake()
    {
        _tf = gameObject.GetComponent<RectTransform>();
        _btn = gameObject.GetComponent<Button>();
        _anim = gameObject.GetComponent<Animator>();
    }

    void Start()
    {
        // The shake ends at this x, so if the button is moved later, BasePosition must be updated
        // or the shake snaps it back to the old x.
        _basePos = _tf.anchoredPosition3D;
    }

    public void RunShake()
	{
        float baseX = _basePos.x;
        float pos1 = baseX + 5.0f;
		float pos2 = baseX - 5.0f;

        // Stops any running tween on this object so that a shake started mid-shake does not fight
        // the earlier one.
        iTween.Stop(gameObject);

		// Four tweens with delays of 0, 0.05, 0.15 and 0.25 s move x from base to +5, +5 to -5, -5
		// to +5, then back to base, 0.3 s in total; each one writes x through OnUpdateMove.
		iTween.ValueTo(gameObject, iTween.Hash(
            "from", baseX, 
            "to", pos1, 
			"time", 0.05f, 
			"delay", 0, 
			"easeType", "easeInOutQuad", 
			"onupdatetarget", gameObject, 
			"onupdate", "OnUpdateMove"));

		iTween.ValueTo(gameObject, iTween.Hash(
            "from", pos1, 
			"to", pos2, 
			"time", 0.1f, 
			"delay", 0.05f, 
			"easeType", "easeInOutQuad", 
			"onupdatetarget", gameObject, 
			"onupdate", "OnUpdateMove"));

		iTween.ValueTo(gameObject, iTween.Hash(
            "from", pos2,
			"to", pos1, 
			"time", 0.1f, 
			"delay", 0.15f, 
			"easeType", "easeInOutQuad", 
			"onupdatetarget", gameObject, 
			"onupdate", "OnUpdateMove"));

		iTween.ValueTo(gameObject, iTween.Hash(
            "from", pos1,
            "to", baseX,
			"time", 0.05f, 
			"delay", 0.25f, 
			"easeType", "easeInOutQuad", 
			"onupdatetarget", gameObject, 
			"onupdate", "OnUpdateMove"));
	}

	// ボタンをシェイクする(Update)
    protected void OnUpdateMove(float x)
	{
        // Only x changes; y and z keep their current values.
        Vector3 pos = _tf.anchoredPosition3D;
        pos.x = x;
        _tf.anchoredPosition3D = pos;
	}
    
    public void OnPointerDown(PointerEventData eventData)
    {
        if (_btn.interactable) {
            _anim.SetTrigger("Pressed");
            // Clearing the other triggers keeps a stale Normal or Up from firing after Pressed.
            _anim.ResetTrigger("Normal");
            _anim.ResetTrigger("Up");
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_btn.interactable) {
            _anim.SetTrigger("Up");
            OSManager.Instance.RunFeedback(FeedbackType.Light);
          
            Singleton<SoundManager>.Instance.PlaySound(_clickSoundType);
        } else {
            RunShake();
            OSManager.Instance.RunFeedback(FeedbackType.Light);
            Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Beep);
        }
    }
}
