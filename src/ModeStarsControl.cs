/*
 * Spawns star objects from a prefab as children of this object at random positions. It forwards
 * game status changes to each StarControl: Play resumes, Pause pauses and Result starts the result
 * fade. Other statuses are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModeStarsControl : MonoBehaviour, IGameStatusHandler
{
	#region コンテンツ
	[SerializeField] protected GameObject	_starPrefab;
	#endregion

	#region パラメータ
	/// <summary>
	/// 最大数
	/// </summary>
	[SerializeField] protected int		_maxCount = 20;
	/// <summary>
	/// 下半分バイアス率
	/// </summary>
	[Range(0, 1)]
	[SerializeField] protected float	_bottomBiasRate = 0.5f;
	#endregion

	#region キャッシュ
	protected List<StarControl>	_starList	= new List<StarControl>();
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		for (int i = 0; i < _maxCount; i++) {
			CreateStar();
		}
	}
	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		// Adds floor(_maxCount × _bottomBiasRate) stars on top of those made in Awake, e.g. 20 ×
		// 0.5 gives 10.
		int targetCount	= Mathf.FloorToInt(_maxCount * _bottomBiasRate);
		for (int i = 0; i < targetCount; i++) {
			CreateStar();
		}
	}
	void FixedUpdate()
	{
		// Adds one star per fixed step while the list holds fewer than _maxCount.
		if (_maxCount <= _starList.Count) {
			return;
		}
		CreateStar();
	}
	/// <summary>
	/// 星生成
	/// </summary>
	protected GameObject CreateStar()
	{
		GameObject starObj	= GameObject.Instantiate(_starPrefab);
		_starList.Add(starObj.GetComponent<StarControl>());
		// The integer Random.Range excludes its upper bound, so x takes one of 51 steps from -2.5
		// to 2.5 and y one of 101 steps from -5 to 5, both in 0.1 units; z stays at 5.
		Vector3 pos			= new Vector3(UnityEngine.Random.Range(0, 50+1) * 0.1f - 2.5f, UnityEngine.Random.Range(0, 100+1) * 0.1f - 5f, 5);
		starObj.transform.parent	= transform;
		starObj.transform.position = pos;
		return starObj;
	}

	/// <summary>
	/// ゲーム状態更新
	/// </summary>
	/// <param name="status">ゲーム状態</param>
	public void OnUpdateGameStatus(GameStatus status)
	{
		switch (status) {
			case GameStatus.Play:
				for (int i = 0; i < _starList.Count; i++) {
					_starList[i].Resume();
				}
				break;
			case GameStatus.Pause:
				for (int i = 0; i < _starList.Count; i++) {
					_starList[i].Pause();
				}
				break;
			case GameStatus.Result:
				for (int i = 0; i < _starList.Count; i++) {
					_starList[i].RunFade(StarStatus.Result);
				}
				break;
		}
 	}
}
