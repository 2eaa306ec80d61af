/*
 * Shows, hides, fades out, pauses and resumes one tutorial step by driving its CanvasGroup alpha,
 * its Animator and its linked balloon together.
 */
using UnityEngine;

public class TutorialPartControl : MonoBehaviour, iTutorialControl{

	//ballon shortcut type
	[SerializeField]protected BalloonControl _balloonCtl;
	[SerializeField]protected BalloonShowType _balloonShowType;
	protected Animator _anim;
	
	void Awake(){
		_anim = this.GetComponent<Animator>();
	}

	public void Show(){
		CanvasGroup canvas = GetComponent<CanvasGroup>();
		// Only alpha changes, so a hidden part stays in the layout and its raycast settings are
		// untouched.
		canvas.alpha = 1;

		//show balloon
		switch(this._balloonShowType){
		case BalloonShowType.Arrow:
			_balloonCtl.ShowArrow();	
			break;
		case BalloonShowType.Check:
			_balloonCtl.ShowCheck();
			break;
		}	
	}

	public void Hide(){
		CanvasGroup canvas = GetComponent<CanvasGroup>();
		canvas.alpha = 0;
	}


	//complete: fade out, optionally show check balloon, then hide balloon
	public void Complete(bool isShowBalloon=true){
		_anim.SetTrigger("Fadeout");
		if(isShowBalloon){
			_balloonCtl.ShowCheck();
			_balloonCtl.Hide(0.8f);
		}else{
			// Both branches hide the balloon with the same 0.8 argument; only the check display
			// differs.
			_balloonCtl.Hide(0.8f);
		}
	}

	public void Resume(){
		// Resume sets speed to 1 rather than restoring any earlier value.
		_anim.speed = 1;
		_balloonCtl.Resume();
	}

	public void Pause(){		
		_anim.speed = 0;
		_balloonCtl.Pause();
	}

}
