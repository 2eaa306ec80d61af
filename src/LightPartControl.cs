/*
 * A pulsing light that starts transparent. Each unpaused frame it loops _time from 0 to 1 at _rate
 * per second, widening x and z from 0.5 to 1.5 while the alpha fades in, holds and fades out.
 */
using UnityEngine;

#region LightPartControl클래스
public class LightPartControl : MazePartControl, IHintPartControl {

	#region 변수
	[SerializeField]
	protected float _time = 0;		//시간
	protected float _alphaRate = 0;		//투명비율
	protected Renderer _renderer = null;		//랜더러
	protected bool _isShow = false;		//표시여부
	[SerializeField]
	protected float _rate = 1;		//비율
	[SerializeField]
	protected float _targetAlpha = 1;	//목표알파
	protected bool _isPlay = true;		//실행여부
	#endregion

	#region 프로퍼티
	public bool IsPlay{
		get{ return _isPlay; }
		set{ _isPlay = value; }
	}
	#endregion

	#region 기본
	/// 스타트
	protected override void Start () {
		base.Start ();
		_renderer = GetComponent<Renderer>();
		
		Color destClr = _renderer.material.color;
		destClr.a = 0;
		_renderer.material.color = destClr;
	}
	
	/// 매 프레임 갱신
	protected override void Update () {
		if(!_isPlay) return;
		base.Update ();
		
		float deltaTime = Time.deltaTime;
		_time += deltaTime * _rate;
		if(1.0f <= _time){
			_time -= 1;
		}
		
		float scl = 0.5f + 1.0f * _time;
		Vector3 destScl = new Vector3(scl, 1f, scl);
		Color destClr = _renderer.material.color;
		// _alphaRate rises only after Show's delay sets _isShow, reaching 1 in 0.25 s. Multiplied
		// with _targetAlpha, it keeps the light invisible before Show.
		if(_isShow){
			_alphaRate = Mathf.Clamp01(_alphaRate + deltaTime * 4.0f);
		}
		
		// Example: _time 0.1 gives alpha 0.5 at scale 0.6, anything from 0.2 to 0.8 gives 1, and
		// 0.9 gives 0.5 at scale 1.4.
		if(_time < 0.2f){
			destClr.a = _time / 0.2f;
		}else if(_time < 0.8f){
			destClr.a = 1;
		}else{
			destClr.a = 1f - (_time - 0.8f) / 0.2f;
		}
		
		destClr.a *= _targetAlpha * _alphaRate;
		transform.localScale = destScl;
		_renderer.material.color = destClr;
	}
	
	/// 일시정지
	public override void Pause(){
		_isPlay = false;
	}
	
	/// 실행 재개
	public override void Resume(){
		_isPlay = true;
	}
	
	/// 표시
	public void Show(float delay = 0f){
		Invoke("OnShowComplete", delay);
	}
	
	/// 표시 완료
	protected void OnShowComplete(){
		_isShow = true;
	}
	#endregion
}
#endregion
