/*
 * A hint mark that starts fully transparent and fades its material alpha to 0.5 over 0.25 s when
 * Show is called. The fade runs through an iTween value tween that calls OnUpdateAlpha each step.
 * Pause and Resume toggle _isPlay, which makes Update skip the base update.
 */
using UnityEngine;

#region HintMarkPartControl클래스
public class HintMarkPartControl : MazePartControl, IHintPartControl {

	#region 변수
	protected float _alphaRate = 0;		//투명비율
	protected Renderer _renderer = null;		//렌더러
	protected bool _isShow = false;		//표시여부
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
		// Stopping first keeps repeated Show calls from running two alpha tweens at once. The fade
		// always restarts from 0.
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from",0f, "to",0.5f, "time",0.25f, "delay",delay, "easeType",iTween.EaseType.easeOutQuad, "onupdatetarget",gameObject, "onupdate","OnUpdateAlpha"));
	}
	
	/// 알파 갱신
	protected void OnUpdateAlpha(float a){
		Color clr = _renderer.material.color;
		clr.a = a;
		_renderer.material.color = clr;
	}
	#endregion
}
#endregion
