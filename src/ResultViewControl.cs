/*
 * A result popup group that fills the stage name text in Awake and uses a different share button
 * sprite on Android. Fadein shows the children, then restarts both text typeface animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultViewControl : PopupGroupControl {
	// Serializable Fields
	[SerializeField]
	[Space(20)]
	protected Text _clearStageTxt;
	
	[SerializeField]
	protected Text _clearTxt;
	
	[SerializeField]
	protected Image _shareImg;

	protected override void Awake() {
		base.Awake();

		StageNoData stageNoData = Singleton<DataManager>.Instance.SelectedStageNoData();
		_clearStageTxt.text = stageNoData.GetFullName();
		
		// @ Update ShareBtn
		if( Application.platform == RuntimePlatform.Android ) {
			Texture2D t2d = Resources.Load<Texture2D>("Textures/btn_share_and");
			_shareImg.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), Vector2.zero);
		}
	}
	
	public override void Fadein (bool isAnim = true)
	{
		base.Fadein (isAnim);


		// Update Type Animation
		TypefaceAnimator aniAnr = _clearStageTxt.GetComponent<TypefaceAnimator>();
		TypefaceAnimator aniAnr2 = _clearTxt.GetComponent<TypefaceAnimator>();
		
		// @ Fade
		aniAnr.progress = 0f;
		aniAnr.Play();
		aniAnr2.progress = 0f;
		aniAnr2.Play();
	}
}
