/*
 * Holds a serialized target transform and a public base position; its Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeStagePartControl : MonoBehaviour
{
	#region コンテンツ
	[SerializeField] protected Transform	_targetTf;
	#endregion

	#region キャッシュ
	public Vector3		_basePos = Vector3.zero;
	#endregion

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
	}
}
