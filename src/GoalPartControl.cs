/*
 * On start, gathers every IHintPartControl under this goal and shows each with no delay. It then
 * resets every child LightPartControl's local rotation to identity, so the lights take the goal's
 * own orientation.
 */
using UnityEngine;
using System.Collections.Generic;

#region GoalPartControl클래스
public class GoalPartControl : MazePartControl {

	#region 변수
	protected List<IHintPartControl> _partList = new List<IHintPartControl>();	//표시부분 리스트
	#endregion

	#region 기본
	/// 스타트
	protected override void Start () {
		base.Start ();
		
		//표시하는 부분얻기
		_partList.AddRange( transform.GetComponentsInChildren<IHintPartControl>() );
		for(int i = 0; i < _partList.Count; i++){
			_partList[i].Show(0f);
		}
		
		//회전설정
		List<LightPartControl> ltList = new List<LightPartControl>( GetComponentsInChildren<LightPartControl>() );
		for(int i = 0; i < ltList.Count; i++){
			ltList[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
	}
	
	/// 매 프레임 갱신
	protected override void Update () {
		base.Update ();
	}
	#endregion
}
#endregion
