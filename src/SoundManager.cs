/*
 * Plays BGM and sound effects by type through EazyTools.SoundManager. Entities are registered with
 * AddBgm and AddSound and looked up with a linear search. With duplicate types the first
 * registered entity wins and later ones are never played. Both play methods do nothing when sound
 * is switched off in the game data.
 */
using UnityEngine;
using System.Collections.Generic;
using EazyTools.SoundManager;

public class SoundManager : Singleton<SoundManager> {
	private List<BgmEntity> _bgmEtList;
	private List<SoundEntity> _soundEtList;

	private SoundManager(){
		_bgmEtList = new List<BgmEntity>();
		_soundEtList = new List<SoundEntity>();
	}

	public void AddBgm(BgmEntity et)
	{
		_bgmEtList.Add (et);
	}

	protected BgmEntity GetBgmEntity(Constants.BgmType type)
	{
		for (int i = 0; i < _bgmEtList.Count; ++i) {
			if (_bgmEtList[i].Type == type) {
				return _bgmEtList[i];
			}
		}
		return null;
	}

	public bool IsPlayBgm(Constants.BgmType type)
	{
		BgmEntity et = GetBgmEntity (type);
		// Returns false when the type is unregistered, has never played, or was cleared by
		// StopBgm.
		if (et != null && et.Audio != null) {
			return et.Audio.playing;
		}
		return false;
	}

	public void PlayBgm(Constants.BgmType type)
	{
		if (Singleton<DataManager>.Instance.Game.IsSound == false) {
			return;
		}
		BgmEntity et = GetBgmEntity (type);
		if (et != null) {
			int id = EazyTools.SoundManager.SoundManager.PlayMusic(et.Audioclip, et.Volume, true, true, 0.0f, 0.01f);
			// Keeps the handle for the returned id so that IsPlayBgm can query its playing state
			// later.
			et.Audio = EazyTools.SoundManager.SoundManager.GetAudio(id);
		}
	}

	public void StopBgm()
	{
		// Every handle is cleared so that IsPlayBgm reports false afterwards.
		EazyTools.SoundManager.SoundManager.StopAllMusic ();
		for (int i = 0; i < _bgmEtList.Count; ++i) {
			BgmEntity et = _bgmEtList[i];
			et.Audio = null;
		}
	}

	public void AddSound(SoundEntity et)
	{
		_soundEtList.Add (et);
	}

	protected SoundEntity GetSoundEntity(Constants.SoundType type)
	{
		for (int i = 0; i < _soundEtList.Count; ++i) {
			if (_soundEtList[i].Type == type) {
				return _soundEtList[i];
			}
		}
		return null;
	}
	
	public void PlaySound(Constants.SoundType type)
	{
		if (Singleton<DataManager>.Instance.Game.IsSound == false) {
			return;
		}
		SoundEntity et = GetSoundEntity (type);
		if (et != null) {
			int id = EazyTools.SoundManager.SoundManager.PlaySound(et.Audioclip, et.Volume);
			// Each play overwrites the handle, so only the most recent instance of this effect is
			// kept.
			et.Audio = EazyTools.SoundManager.SoundManager.GetAudio(id);
		}
	}

	public void StopAll()
	{
		EazyTools.SoundManager.SoundManager.StopAll ();
	}
}
