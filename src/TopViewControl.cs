/*
 * Rewinds the title and tap-prompt typeface animations to progress 0 and plays both when the scene
 * starts.
 */
using UnityEngine;

public class TopViewControl : MonoBehaviour
{
	[SerializeField] protected TypefaceAnimator		_titleAnim;
	[SerializeField] protected TypefaceAnimator		_tapTxt;

	void Start()
	{
		_titleAnim.progress	= 0;
		_titleAnim.Play();

		_tapTxt.progress	= 0;
		_tapTxt.Play();
	}

	void Update()
	{

	}
}
