/*
 * Plays a short rising sparkle that destroys itself. Start records the position, turns the object
 * toward the main camera and launches randomised iTween alpha and movement tweens. LateUpdate
 * keeps it facing the camera while it moves, and completion of the final fade destroys the object.
 */
using UnityEngine;

public class EffectControl : MonoBehaviour {
	protected Renderer _renderer;
	protected StarStatus _status;
	protected float _alpha;
	protected float _duration;
	protected Vector3 _defPos = Vector3.zero; //MEMO:回転対応するので原点の位置を保存しておく

	#region MonoBehaviour
	protected void Awake(){
		_renderer = GetComponent<Renderer>();
		// _alpha is still 0 here, so the effect starts invisible until the fade-in begins.
		OnUpdateFade(_alpha);
	}

	// Use this for initialization
	protected void Start () {
		_defPos = this.transform.position;
		UpdateRotation();
		RunFade ();
	}
	
	protected void LateUpdate(){
		UpdateRotation ();
	}
	#endregion

	#region 公開
	public void Pause(){
		iTween.Pause(this.gameObject);
	}

	public void Resume(){
		iTween.Resume(this.gameObject);
	}
	#endregion

	#region 非公開

	protected void UpdateRotation(){
		this.transform.LookAt (Camera.main.transform);
	}

	public void RunFade(){
		// Duration is 0.40–0.80 s and scale 0.05–0.10; Random.Range on ints excludes the upper
		// bound.
		_duration = Random.Range(40, 81) * 0.01f;
		float s = Random.Range(5, 11) * 0.01f;
		
		this.transform.localScale = new Vector3(s, s, s);
		
		float waitTime = Random.Range(0, 36) * 0.01f;
		float beginAlpha = Random.Range(50, 81) * 0.01f;
		float endY = Random.Range(30, 71) * 0.1f;
		
		int rnd = Random.Range(0, 101);
		// About 40 of the 101 possible values take this branch, giving a later start (0.21–0.70 s)
		// and a lower rise (2.0–5.0 instead of 3.0–7.0).
		if(60 < rnd){
			waitTime = Random.Range(21, 71) * 0.01f;
			endY = Random.Range(20, 51) * 0.1f;
		}
		
		iTween.ValueTo (gameObject, iTween.Hash(
			"from", 0,
			"to", beginAlpha,
			"time", _duration * 0.1f,
			"easeType", "easeOutQuad",
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdateFade", 
			"delay", waitTime
		));
		
		// The fade-out starts at 40% of the duration and lasts 60%, so it ends with the movement;
		// with a 0.5 s duration, the fade-in takes 0.05 s, the alpha holds until 0.2 s, and it
		// reaches 0 at 0.5 s.
		iTween.ValueTo (gameObject, iTween.Hash(
			"from", beginAlpha,
			"to", 0,
			"time", _duration * 0.6f,
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdateFade",
			"oncomplete", "OnCompleteFade",
			"delay", waitTime + (_duration * 0.4f)
		));
		
		Vector3 pos = Vector3.zero;
		// The start offset is −0.3..0.3 in x and z and 0..1 in y, in local units.
		pos.x += (Random.Range(0, 61) * 0.01f) - 0.3f;
		pos.y += Random.Range(0, 101) * 0.01f;
		pos.z += (Random.Range(0, 61) * 0.01f) - 0.3f;
		this.transform.localPosition = pos;

		iTween.MoveTo (gameObject, iTween.Hash(
			"y", endY,
			"time", _duration,
			"easeType", "easeInQuad",
			"islocal", true,
			"delay", waitTime
		));
	}

	protected void OnUpdateFade(float alpha){
		Color clr = _renderer.material.color;
		
		// Only the material alpha is clamped; _alpha keeps the raw tween value.
		clr.a = Mathf.Clamp01(alpha);
		_renderer.material.color = clr;
		
		_alpha = alpha;
	}
	
	protected void OnCompleteFade(){
		Destroy(gameObject);
	}
	#endregion
}
