/*
 * Registers the BGM and sound effect entries set in the inspector with the SoundManager singleton
 * during Awake. They are then in place before Start callbacks of the same scene load try to play
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundControl : MonoBehaviour
{
	#region オブジェクト
	[SerializeField] private List<BgmEntity>				_bgmEtList		= new List<BgmEntity>();
	[SerializeField] private List<SoundEntity>				_soundEtList	= new List<SoundEntity>();
	#endregion
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// サウンドデータの登録
		SoundManager soundMng	= Singleton<SoundManager>.Instance;
		for (int i = 0; i < _bgmEtList.Count; i++) {
			soundMng.AddBgm(_bgmEtList[i]);
		}
		for (int i = 0; i < _soundEtList.Count; i++) {
			soundMng.AddSound(_soundEtList[i]);
		}
	}
	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
	}
}
