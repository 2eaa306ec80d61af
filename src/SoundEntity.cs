/*
 * Serializable record tying a sound-effect type to its clip, its volume and its latest Audio
 * handle.
 */
using UnityEngine;
using EazyTools.SoundManager;

[System.Serializable]
public class SoundEntity {
	public Constants.SoundType Type;
	public AudioClip Audioclip;
	public Audio Audio;
	public float Volume = 1f;
}
