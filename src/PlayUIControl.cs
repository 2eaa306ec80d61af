/*
 * Drives the play screen. Each frame during play it turns touches, or the mouse on desktop, into a
 * movement gesture or a camera-rotation gesture. It feeds the movement direction to the player and
 * the rotation drag to the camera, and marks the maze Selected while rotating. One touch means
 * movement; two or more touches, or left Command with the mouse, mean rotation. A gesture's type
 * can only be set or changed while the pointer stays within 5 canvas units of where it went down.
 * It also manages the hint button, the footer popup for resetting the camera, and tutorial
 * completion after a 0.3 second hold.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayUIControl : MonoBehaviour, IGameStatusHandler {
	// Protected Variables
	protected GameUIControl _uiCtl;
	
	// Serializable Fields
	[SerializeField]
	protected GameControl _gameCtl;

	[SerializeField]
	protected GamePlayerControl _playerCtl;
	
	[SerializeField]
	protected PopupControl _footerCtl;

	[SerializeField]
	protected Button _hintBtn;
	
	[SerializeField]
	protected Text _stageTxt;
	
	[SerializeField]
	protected GameMazeControl _mazeCtl;
	
	// @ Button controll
	[SerializeField]
	protected DirectionBtnControl _directionBtnCtl;
	
	[SerializeField]
	protected RotationBtnControl _rotationBtnCtl;
	
	// Protected Fields
	protected PlayBtnType _btnType;
	protected float _lastClickTime;
	/// <summary>
	/// Set once the footer has been shown for the current rotation session;
	/// OnRunDefaultPositionCamera clears it.
	/// </summary>
	protected bool _isDefRotaion;
	protected bool _isBusy;
	/// <summary>
	/// While true, input is ignored until every finger or the mouse button is released.
	/// </summary>
	protected bool _isInvalidTouch;
	/// <summary>
	/// Canvas size from the root RectTransform, used by UpdateInput to scale screen pixels into
	/// canvas units.
	/// </summary>
	protected Vector2 _screenSize = Vector2.zero;
	/// <summary>
	/// Canvas position where the current gesture began; the 5-unit threshold is measured from here.
	/// </summary>
	protected Vector2 _lastAnchoredDownPos = Vector2.zero;
	protected Vector2 _lastAnchoredPos = Vector2.zero;
	
	// Internal Properties
	protected enum PlayBtnType {
		None,
		Control,
		Rotation,
	}

	// Default Methods
	protected void Awake() {
		// @ Update Hint Btn
		if( !Singleton<DataManager>.Instance.Game.IsUpgrade ) {
			Texture2D t2d = Resources.Load<Texture2D>("Textures/btn_hint_ads");
			Image img = _hintBtn.GetComponent<Image>();
			img.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), Vector2.zero);
		}
	}

	protected void Start () {
		// @ Get Reference
		_uiCtl = transform.root.GetComponent<GameUIControl>();
		
		GameObject mazeObj = GameObject.FindWithTag("Maze");
		_mazeCtl = mazeObj.GetComponent<GameMazeControl>();
		UpdateHintBtn();
		
		// @ Set Screen Size
		_footerCtl.Fadeout(false);
		_footerCtl.FadeEnable = false;
		
		_stageTxt.text = Singleton<DataManager>.Instance.SelectedStageNoData().GetFullName();
		
		_screenSize = transform.root.GetComponent<RectTransform>().sizeDelta;
		Debug.Log(_screenSize);
	}
	
	void Update () {
		// @ Return : Busy
		if( _isBusy ) return;
		
		// @ Return : Not Play
		if( _gameCtl.Status != GameStatus.Play ) return;
		
		// @ Update Camera
		GameObject cameraObj = Camera.main.gameObject;
		GameCameraControl cameraCtl = cameraObj.GetComponent<GameCameraControl>();

		// @ Update Input
		UpdateInput();
		
		// @ Update Player
		_directionBtnCtl.Angle = -cameraObj.transform.eulerAngles.y;
		Vector3 dirVec = _directionBtnCtl.NormalizedPosition;
		dirVec.z = dirVec.y;
		dirVec.y = 0f;
		_playerCtl.UpdateDirection(dirVec, _directionBtnCtl.Magnitude);
		
		// @ Update Camera
		if( _rotationBtnCtl.MovePosition != Vector2.zero ) {
			cameraCtl.UpdatePosition(_rotationBtnCtl.MovePosition);
		}
		// The maze is selected only while a rotation touch is held.
		_mazeCtl.Status = _rotationBtnCtl.IsTouch ? GameMazeControl.MazeStatus.Selected : GameMazeControl.MazeStatus.Idle;
		
		// @ Update Camera Rotation
		if( _rotationBtnCtl.IsTouch && !_isDefRotaion ) {
			// Update Action
			_footerCtl.FadeEnable = true;
			_footerCtl.Fadein();
			_isDefRotaion = true;
		}
	}
	
	// Button Events
	public void OnRunDefaultPositionCamera() {
		GameCameraControl cameraCtl = Camera.main.GetComponent<GameCameraControl>();
		cameraCtl.UpdateStatus(GameCameraControl.GameCameraStatus.MovingDefault);

		// Hides and relocks the footer, and clears _isDefRotaion so the next rotation touch shows
		// it again.
		_footerCtl.Fadeout();
		_footerCtl.FadeEnable = false;
		_isDefRotaion		  = false;
	}
	
	public void OnShowHintConfirm() {
		// @ Check Upgrade
		if( Singleton<DataManager>.Instance.Game.IsUpgrade ) {
			ShowHint();
		}
		else {
			// @ Video Popup
			string message = Utils.Localize("MSG_VIDEO_HINT");
			// Non-upgraded players get a dialog; the answer arrives in OnShowHintResult. Video
			// precaching is requested in the same call.
			OSManager.Instance.ShowDialog(string.Empty, message, Utils.Localize("YES"), Utils.Localize("NO"), OnShowHintResult);

			// @ Precache
			AdsManager.Instance.Video.PreCache();
		}
	}
	
	protected void OnShowHintResult(OSManager.DialogResult result) {
		// Only YES is handled: if video ads are enabled the ad flow starts, otherwise the hint is
		// shown at once.
		switch( result ) {
		case OSManager.DialogResult.YES:
			if( AdsManager.Instance.Video.Enable ) {
				_uiCtl.RunAdsReady();
			}
			else {
				ShowHint();
			}
			break;
		}
	}
	
	public void ShowHint() {
		DataManager dataMgr = Singleton<DataManager>.Instance;
		
		StageNoData stageNoData = dataMgr.SelectedStageNoData();
		_mazeCtl.ShowHint();
		// Refreshed after the maze shows a hint, because IsShowHint may now return a different
		// value.
		UpdateHintBtn();
		
		// @ Analytics
		if( !dataMgr.Game.IsUpgrade ) {
			string lbl = string.Format(Constants.ANA_REWARD_LBL_STAGE, stageNoData.ParentData.StageId, stageNoData.NoId, _mazeCtl.ReservedHintCnt);
			AdsManager.Instance.Analytics.SendEvent(Constants.ANA_REWARD_CAT, Constants.ANA_REWARD_ACT_COMP, lbl, Constants.ANA_REWARD_VAL_STAGE);
		}
	}
	
	protected void UpdateHintBtn() {
		Text btnLabel = _hintBtn.GetComponentInChildren<Text>();
		_hintBtn.interactable = _mazeCtl.IsShowHint();
		// The label colour follows the button's normal or disabled colour, so the text matches the
		// button state.
		if( btnLabel != null ) {
			if( _hintBtn.interactable ) {
				btnLabel.color = _hintBtn.colors.normalColor;
			}
			else {
				btnLabel.color = _hintBtn.colors.disabledColor;
			}
		}
	}
	
	
	// Protected Methods
	protected void UpdateInput() {
		// @ Variables
		Touch[] touches = Input.touches;
		PlayBtnType prevBtnType = _btnType;
		
		Vector2 touchPos = Vector2.zero;
		Vector2 objPos = Vector2.zero;
		
		// Mobile platforms read Input.touches; every other platform uses the left mouse button.
		if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ) {
			if( touches != null && 0 < touches.Length ) {
				// After a gesture is invalidated, nothing is processed until all fingers lift.
				if( _isInvalidTouch ) return;
				
				// @ Android & Iphone : Touch
				Debug.Log(touches[0].fingerId);
				touchPos = touches[0].position;
				// Converts pixels to canvas units: e.g. x = 540 on a 1080-wide screen with a
				// 750-wide canvas gives 375.
				objPos.x = (touchPos.x / Screen.width) * _screenSize.x;
				objPos.y = (touchPos.y / Screen.height) * _screenSize.y;
				
				// @ IsTouch Disatnce
				bool isTouchDistance = prevBtnType == PlayBtnType.None || Vector2.Distance(_lastAnchoredDownPos, objPos) < 5f;
				if( 2 <= touches.Length ) {
					if( isTouchDistance ) {
						_btnType = PlayBtnType.Rotation;
					}
				}
				else if( touches.Length == 1 ) {
					if( isTouchDistance ) {
						_btnType = PlayBtnType.Control;
					}
					else if( _btnType == PlayBtnType.Rotation ) {
						CancelInvoke("OnCheckTutorial");
						_btnType = PlayBtnType.None;
						_isInvalidTouch = true;
					}
				}
			}
			else {
				CancelInvoke("OnCheckTutorial");
				_btnType = PlayBtnType.None;
				_isInvalidTouch = false;
			}
		}
		else {
			// @ Desktop
			if( Input.GetMouseButton(0) ) {
				if( _isInvalidTouch ) return;
				
				touchPos = Input.mousePosition;
				objPos.x = (touchPos.x / Screen.width) * _screenSize.x;
				objPos.y = (touchPos.y / Screen.height) * _screenSize.y;
				
				// @ IsTouch Disatnce
				bool isTouchDistance = prevBtnType == PlayBtnType.None || Vector2.Distance(_lastAnchoredDownPos, objPos) < 5f;
				// Holding left Command while clicking is the desktop form of a two-finger
				// rotation.
				if( Input.GetMouseButton(0) && Input.GetKey(KeyCode.LeftCommand) ) {
					if( isTouchDistance ) {
						_btnType = PlayBtnType.Rotation;
					}
				}
				else if( Input.GetMouseButton(0) && isTouchDistance ) {
					_btnType = PlayBtnType.Control;
				}
			}
			else {
				CancelInvoke("OnCheckTutorial");	
				_btnType = PlayBtnType.None;
				_isInvalidTouch = false;
			}
		}
		
		// @ Up Action
		if( prevBtnType != _btnType ) {
			switch(prevBtnType) {
			case PlayBtnType.Control:
				_directionBtnCtl.OnPointerUp();
				break;
			case PlayBtnType.Rotation:
				_rotationBtnCtl.OnPointerUp();
				break;
			case PlayBtnType.None:
				// @ Can I Touch
				if( !CheckTouchPosition(touchPos) ) {
					_isInvalidTouch = true;
					return;
				}
				
				// @ Check Tutorial
				_lastAnchoredDownPos = objPos;
				_lastAnchoredPos = objPos;
				Invoke("OnCheckTutorial", 0.3f);
				break;
			}
			
		}
		
		// @ Action
		switch(_btnType) {
		case PlayBtnType.Control:
			_directionBtnCtl.OnPointerDown(touchPos);
			_lastAnchoredPos = objPos;
			break;
		case PlayBtnType.Rotation:
			_rotationBtnCtl.OnPointerDown(touchPos);
			_lastAnchoredPos = objPos;
			break;
		}
	}
	
	/// <summary>
	/// Same conversion as in UpdateInput, but scaled by _uiCtl.ScreenSize instead of _screenSize.
	/// </summary>
	protected Vector2 CalcAnchoredPosition(Vector2 screenPos) {
		// @ Calculate Anchored Position
		Vector2 point = new Vector2(screenPos.x / Screen.width, screenPos.y / Screen.height);
		Vector2 anchoredPos = point;
		anchoredPos.x *= _uiCtl.ScreenSize.x;
		anchoredPos.y *= _uiCtl.ScreenSize.y;
		
		return anchoredPos;
	}
	
	/// <summary>
	/// Rejects touches in the top 50 units and the bottom 10 units, and in the 50x50 bottom-right
	/// corner while _isDefRotaion is set; e.g. on a 1334-high canvas any y of 1284 or more is
	/// refused.
	/// </summary>
	protected bool CheckTouchPosition(Vector2 screenPos) {
		Vector2 anchoredPos = CalcAnchoredPosition(screenPos);
		
		// @ Up Touch
		if( _uiCtl.ScreenSize.y - 50 <= anchoredPos.y ) {
			return false;
		}
		
		// @ Right Touch
		if( _isDefRotaion ) {
			if( _uiCtl.ScreenSize.x - 50 <= anchoredPos.x && anchoredPos.y <= 50 ) {
				return false;
			}
		}
		
		// @ Down Touch
		if( anchoredPos.y <= 10 ) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Runs 0.3 s after a gesture starts, unless the gesture ended first; the gesture type at that
	/// moment completes the single- or double-tap tutorial.
	/// </summary>
	protected void OnCheckTutorial() {
		switch(_btnType) {
		case PlayBtnType.Control:
			_uiCtl.CompleteTutorial(TutorialType.SingleTap);
			break;
			
		case PlayBtnType.Rotation:
			_uiCtl.CompleteTutorial(TutorialType.DoubleTap);
			break;
		}
	}
	
	// Event Handler
	public void OnChangeBusy(bool isBusy) {
		_isBusy = isBusy;
	}
	
	public void OnUpdateGameStatus(GameStatus status) {
		// Any game status change releases both controls, so neither stays pressed.
		_directionBtnCtl.OnPointerUp();
		_rotationBtnCtl.OnPointerUp();
	}
}
