/*
 * One hint in the maze, identified by _idx, that registers itself in the parent GameMazeControl's
 * HintControlList and stays hidden until Show. Show turns on every renderer in its hierarchy and
 * asks each IHintPartControl child to fade in after 0.22 s. It then plays a short x/z scale pop
 * and spawns 32 stars at the hint's position.
 */
using UnityEngine;
using System.Collections.Generic;

#region HintPartControl클래스
public class HintPartControl : MazePartControl {
    
	#region 변수
	[SerializeField]
	protected int _idx = 0;		//인덱스
	[ SerializeField ]
	protected GameObject _starPrefab = null;	//별 프리펩
	
	protected bool _isTouched = false;			//터치여부
	protected List<Transform> _partList = new List<Transform>();	//부분리스트
	protected List<StarControl> _starList = new List<StarControl>();		//별 리스트
	#endregion

	#region 구성요소
	/** 인덱스 */
	public int Index{get{ return _idx; }}
	/** 터치 여부 */
	public bool IsTouched{get{ return _isTouched; }set{ _isTouched = value; }}
	#endregion

	#region 기본
	/// 아웨이크
	protected override void Awake () {
		base.Awake ();
		
		// Needs a GameMazeControl on a parent. Registering in Awake fills the list before the
		// scene's Start calls run.
		GameMazeControl mazeCtl = transform.GetComponentInParent<GameMazeControl>();
		mazeCtl.HintControlList.Add(this);
		
		// GetComponentsInChildren<Transform> includes this object's own transform, so Hide and
		// Show also switch this object's renderer.
		_partList.AddRange( transform.GetComponentsInChildren<Transform>() );
	}
	
	/// 스타트
	protected override void Start () {
		base.Start ();
        
		//회전설정
		List<LightPartControl> ltList = new List<LightPartControl>( GetComponentsInChildren<LightPartControl>() );
		for(int i = 0; i < ltList.Count; i++){
			ltList[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		
		Hide();
	}
    #endregion
	
	#region 메서드
	/** 감추기 */
	public void Hide(){
		for(int i = 0; i < _partList.Count; i++){
			Renderer renderer = _partList[i].GetComponent<Renderer>();
			if(renderer != null){
				renderer.enabled = false;
			}
		}
	}
	
	/** 표시 */
	public void Show(){
		for(int i = 0; i < _partList.Count; i++){
			Renderer renderer = _partList[i].GetComponent<Renderer>();
			if(renderer != null){
				renderer.enabled = true;
			}
			
			IHintPartControl hintPart = _partList[i].GetComponent<IHintPartControl>();
			if(hintPart != null){
				hintPart.Show(0.22f);
			}
		}
		
		//스케일 초기화
		Vector3 idScale = transform.localScale;
		// Scale pop: x and z jump to 0.8, grow to 1.2 from 0.2 s to 0.3 s, then settle at 1.0 by
		// 0.4 s. y is left as it was.
		idScale.x = 0.8f;
		idScale.z = 0.8f;
		transform.localScale = idScale;
		float delay = 0.2f;
		iTween.ScaleTo(gameObject, iTween.Hash("x",1.2f, "z",1.2f, "time",0.1f, "easeType",iTween.EaseType.easeOutQuad, "delay",delay));
		iTween.ScaleTo(gameObject, iTween.Hash("x",1f, "z",1f, "time",0.1f, "easeType",iTween.EaseType.easeOutQuad, "delay",delay + 0.1f));
		
		//별생성
		for(int i = 0; i < 32; i++){
			CreateStar();
		}
	}

	/// 별생성
	protected GameObject CreateStar(){
		// Each star becomes a child at the hint's position and is kept in _starList, so every Show
		// call adds 32 more.
		GameObject starObj = Instantiate(_starPrefab);
		_starList.Add(starObj.GetComponent<StarControl>());
		starObj.transform.parent = transform;
		starObj.transform.position = transform.position;
		return starObj;
	}
	#endregion
}
#endregion
