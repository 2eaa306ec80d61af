/*
 * Serializable record tying a BGM type to its clip, its volume and the Audio handle of its current
 * playback.
 */
using UnityEngine;
using EazyTools.SoundManager;

[System.Serializable]
public class BgmEntity{
	public Constants.BgmType Type;
	public AudioClip Audioclip;
	public Audio Audio;
	public float Volume = 1f;
}
