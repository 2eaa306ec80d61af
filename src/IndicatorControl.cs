/*
 * A loading spinner: starting at once and every 0.1 s after, it turns the RectTransform a further
 * 30 degrees about z. That is one full turn every 1.2 s.
 */
using UnityEngine;

#region IndicatorControl클래스
public class IndicatorControl : MonoBehaviour {

	#region 변수
	private RectTransform _tf;
	#endregion

	#region 기본
    /// 어웨이크
    private void Awake(){
        _tf = GetComponent<RectTransform>();
    }
    
    /// 스타트
	private void Start () {
		InvokeRepeating("OnUpdateIndicator", 0.0f, 0.1f);
	}
	#endregion
	#region 메서드

	/// 표시 갱신
	protected void OnUpdateIndicator(){
		_tf.rotation *= Quaternion.Euler(new Vector3(0,0,-30));
	}
	#endregion
}
#endregion
