/*
 * Runs the in-game UI on top of GameControl: status changes come back through OnUpdateGameStatus,
 * which swaps the play, pause and result popups, pauses or resumes the tutorial and tweens a cover
 * overlay. Leaving the scene goes through OnFadeout, which records the target once, may queue an
 * interstitial ad and plays a fade-out. The scene then changes either in OnCompleteFade or, when
 * an interstitial was queued, in OnIntersAdsClosed. Reward videos run through the AdsReady status,
 * with a 15 s timeout and a return to Play when they close or fail. _isReplaceScene keeps a second
 * scene load from starting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

#region GameUIControl클래스
public class GameUIControl : RootViewControl , IGameStatusHandler{
	
	#region 열거형
	/** 화면 전환 타입 */
	protected enum SceneType{
		/// <summary>
		/// None means no exit has been requested yet. The other values are the ints that UI buttons
		/// pass to OnFadeout(int).
		/// </summary>
		None = 0, 		/* 없음 */
		Restart = 1, 	/* 다시 시작 */
		Next = 2, 		/* 다음 */
		Mode = 3, 		/* 모드 */
	}
	#endregion

	#region 변수

	/** 게임 컨트롤러 */
	[SerializeField]
	protected GameControl _gameCtl = null;
	/** 미로 컨트롤러 */
	[SerializeField]
	protected GameMazeControl _mazeCtl = null;
	/** 플레이어 컨트롤러 */
	[SerializeField]
	protected GamePlayerControl _playerCtl = null;

	/** 일시정지 화면 컨트롤 */
	[SerializeField , Space(20)]
	protected PopupGroupControl _pauseViewCtl = null;
	/** 플레이 화면 컨트롤 */
	[SerializeField]
	protected PopupGroupControl _playViewCtl = null;
	/** 결과 화면 컨트롤 */
	[SerializeField]
	protected PopupGroupControl _resultViewCtl = null;
	
	/** 튜토리얼 컨트롤 */
	[SerializeField]
	protected TutorialControl _tutorialCtl = null;
	
	/** 커버 UI 오브젝트 */
	[ SerializeField , Space(20) ]
	protected GameObject _coverUIObj = null;
	/** 페이드 UI 오브젝트 */
	[ SerializeField ]
	protected GameObject _fadeUIObj = null;
	/** 광고 화면 */
	[ SerializeField ]
	protected CanvasGroup _adsViewGrp = null;
	/** 블러 이미지 */
	[ SerializeField ]
	protected Image _blurImg = null;

	/** 다음 씬 타입 */
	protected SceneType _nextSceneType = SceneType.None;

	/** 스크린 사이즈 */
	protected Vector2 _screenSize = Vector2.zero;		//스크린 사이즈
	/** 컨트롤 좌표 */
	protected Vector2 _controlPos = Vector3.zero;		//컨트롤 좌표

	/** RectTransform */
	protected RectTransform _rectTf = null;

	/** 비디오 광고 */
	protected bool _isVideoAds = false;
	/** 인터스티셜 광고 */
	protected bool _isIntersAds = false;
	/** 광고 화면 */
	protected bool _isAdsView = false;
	/** 씬변환 여부 */
	protected bool _isReplaceScene = false;
	#endregion

	#region 프로퍼티
	/** 스크린 사이즈 */
	public Vector2 ScreenSize{get{ return _screenSize; }}
	#endregion

	#region 기본
	/** 어웨이크 */
	void Awake(){
		// Awake switches on every overlay and popup object, so they exist from the first frame.
		// Start then hides the popups through Visible rather than deactivating them.
		_rectTf = GetComponent<RectTransform>();
		_screenSize = _rectTf.sizeDelta;
		_coverUIObj.SetActive(true);
		_fadeUIObj.SetActive(true);
		_adsViewGrp.gameObject.SetActive(true);
		
		_playViewCtl.gameObject.SetActive(true);
		_pauseViewCtl.gameObject.SetActive(true);
		_resultViewCtl.gameObject.SetActive(true);
	}
	
	/** 스타트 */
	void Start(){
		// The serialized maze and player references are replaced by tag lookups, so the scene
		// needs objects tagged Maze and Player that carry these components.
		GameObject mazeObj = GameObject.FindWithTag("Maze");
		_mazeCtl = mazeObj.GetComponent<GameMazeControl>();
		GameObject playerObj = GameObject.FindWithTag("Player");
		_playerCtl = playerObj.GetComponent<GamePlayerControl>();
		
		_playViewCtl.Visible = false;
		_pauseViewCtl.Visible = false;
		_resultViewCtl.Visible = false;
		
		// Without animation the ads view drops straight to alpha 0 and stops blocking touches.
		HideAdsView(false);
		
		// If no stage is selected, the fade image keeps the colour set in the scene.
		StageData stageDt = Singleton<DataManager>.Instance.SelectedStageData();
		if(stageDt != null){
			Image fadeImg = _fadeUIObj.GetComponent<Image>();
			fadeImg.color = stageDt.GetFadeColor();
		}
		
		AdsManager.Instance.Analytics.SendView(Constants.ANA_VIEW_GAME);
	}
	
	/// 인에이블
	void OnEnable(){
		// Each subscription is removed in OnDisable with the same handler, so the singleton's
		// events stop calling back into a disabled UI.
		AdsManager.Instance.Inters.OnShow += OnIntersAdsShow;
		AdsManager.Instance.Inters.OnClosed += OnIntersAdsClosed;

		AdsManager.Instance.Video.OnShow += OnVideoAdsShow;
		AdsManager.Instance.Video.OnClosed += OnVideoAdsClosed;
		AdsManager.Instance.Video.OnSuccess += OnVideoAdsSuccess;
		AdsManager.Instance.Video.OnFailed += OnVideoAdsFailed;
		AdsManager.Instance.Video.OnRequestFailed += OnVideoAdsRequestFailed;
	}
	
	/// 디스에이블
	void OnDisable(){
		AdsManager.Instance.Inters.OnShow -= OnIntersAdsShow;
		AdsManager.Instance.Inters.OnClosed -= OnIntersAdsClosed;
		
		AdsManager.Instance.Video.OnShow -= OnVideoAdsShow;
		AdsManager.Instance.Video.OnClosed -= OnVideoAdsClosed;
		AdsManager.Instance.Video.OnSuccess -= OnVideoAdsSuccess;
		AdsManager.Instance.Video.OnFailed -= OnVideoAdsFailed;
		AdsManager.Instance.Video.OnRequestFailed -= OnVideoAdsRequestFailed;
	}
	#endregion

	#region 메서드

	/// 튜토리얼 완료
	public void CompleteTutorial(TutorialType type){
		_tutorialCtl.CompleteTutorial(type, true);
	}
	
	/** 씬 이동 */
	protected void RunGotoScene(){
		// Any value other than Restart or Next, including Mode and None, leads to the mode scene.
		switch(_nextSceneType){
			case SceneType.Restart:
				OnGotoRestart();
				break;
			case SceneType.Next:
				OnGotoNext();
				break;
			default:
				OnGotoMode();
				break;
		}
	}
	
	/** 페이드아웃 */
	public void OnFadeout(int sceneType){
		// The int is cast with no range check. Unknown numbers end in RunGotoScene's default
		// branch, and 0 leaves the request at None, so a later call can still set it.
		SceneType type = (SceneType)sceneType;
		OnFadeout(type);
	}
	
	/** 페이드아웃 */
	protected void OnFadeout(SceneType sceneType){
		// The first request wins, and later button presses during the fade are ignored.
		if(_nextSceneType != SceneType.None) return;
		_nextSceneType = sceneType;
		
		// No interstitial is queued once a reward video has been shown in this scene. Otherwise,
		// when AddIntersCnt returns true, the ads view covers the screen and the ad is tried 1 s
		// later. _isIntersAds then moves the scene change from OnCompleteFade to
		// OnIntersAdsClosed.
		if(!_isVideoAds){
			AdsData ads = Singleton<DataManager>.Instance.Ads;
			if(AdsManager.Instance.Inters.Enable && ads.AddIntersCnt()){
				_isIntersAds = true;
				ShowAdsView(true);
				Invoke("ShowIntersAds", 1.0f);
			}
		}
		
		//페이드 실행
		FadeViewControl fadeCtl = _fadeUIObj.GetComponent<FadeViewControl>();
		// IsFlip false marks this as the fade-out. OnCompleteFade reads the flag to decide whether
		// to leave the scene.
		fadeCtl.IsFlip = false;
		fadeCtl.Play();
	}
	
	/** 다시 시작 */
	public void OnGotoRestart(){
		// Setting the flag before LoadScene stops a second restart or mode call from starting
		// another load. Loading GameScene again starts the game over.
		if(_isReplaceScene) return;
		_isReplaceScene = true;
		SceneManager.LoadScene("GameScene");
	}
	
	/** 다음으로 이동 */
	public void OnGotoNext(){
		// This only reads the flag: OnGotoRestart or OnGotoMode sets it. Example: stage 2, number
		// 5 looks up (2, 6). If that is found, NoId becomes 6 and the game scene reloads.
		// Otherwise stage 3 is checked for its release animation before returning to the mode
		// scene.
		if(_isReplaceScene) return;
		
		GameData dt = Singleton<DataManager>.Instance.Game;
		int stageId = dt.StageId;
		int noId = dt.NoId + 1;

		StageNoData stageNoDt = Singleton<DataManager>.Instance.GetStageNoData(stageId, noId);
		StageData stageDt = Singleton<DataManager>.Instance.GetStageData(stageId + 1); 
		if(stageNoDt != null){	//스테이지 No데이터가 있으면
			dt.NoId = noId;
			OnGotoRestart();
		}else{
			if(stageDt != null && stageDt.IsReleaseAnim){	//다음 스테이지가 발생하면
				dt.ModeShowType = ModeShowType.Stage;
			}
			OnGotoMode();
		}
	}

	/** 모드로 이동 */
	public void OnGotoMode(){
		if(_isReplaceScene) return;
		_isReplaceScene = true;
		SceneManager.LoadScene("ModeScene");
	}
	
	/** 포즈 실행 */
	public void OnRunPause(){
		// Only GameControl's status changes here. The UI follows when OnUpdateGameStatus is called
		// back.
		_gameCtl.UpdateStatus(GameStatus.Pause);
	}
	
	/** 실행 재개 */
	public void OnRunResume(){
		_gameCtl.UpdateStatus(GameStatus.Play);
	}
	
	/** 공유하기 */
	public void Share(){
		StartCoroutine("InnerShare");
	}
	
	/// SNS 공유
	public IEnumerator InnerShare(){
		string screenStr = "screenshot.png";
		string pathStr = Application.persistentDataPath + "/" + screenStr;

		// Given a bare file name, CaptureScreenshot writes under persistentDataPath on mobile,
		// which is the path that pathStr rebuilds. The end-of-frame wait and the extra second give
		// the file time to be written before it is shared.
		Application.CaptureScreenshot(screenStr);
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(1f);
		
		StageNoData noDt = Singleton<DataManager>.Instance.SelectedStageNoData();
		string urlStr = string.Empty;
		// On other platforms the link stays empty.
		switch(Application.platform){
			case RuntimePlatform.IPhonePlayer :	//아이폰 앱
				urlStr = "[iOS] https://store-link.example/ios";
				break;
			case RuntimePlatform.Android : 		//안드로이드 앱
				urlStr = "[Android] https://store-link.example/android";
				break;
		}
		
		// The localized format receives the stage number's full name as argument 0 and the store
		// line as argument 1.
		string shareStr = string.Format( Utils.Localize("MSG_SNS") , noDt.GetFullName() , urlStr);
		OSManager.Instance.ShowShare(shareStr, pathStr);
	}
	
	/// 게임 상태 갱신
	public void OnUpdateGameStatus(GameStatus status){
		CanvasGroup grp = _coverUIObj.GetComponent<CanvasGroup>();
		FadeViewControl fadeCtl = _fadeUIObj.GetComponent<FadeViewControl>();
		
		
		// Every status turns off the cover's raycast blocking. Only Pause sets isResume, which
		// fades the cover to alpha 1; every other status fades it to 0.
		grp.blocksRaycasts = false;
		bool isResume = false;
		switch(status){
			case GameStatus.Init :	//초기화
				// Init clears the cover at once and plays the fade with IsFlip true, which
				// OnCompleteFade ignores.
				grp.alpha = 0;
				fadeCtl.IsFlip = true;
				fadeCtl.Play();
		
				//블러이미지
				_blurImg.enabled = false;
				break;
			case GameStatus.Play :	//플레이 중
				_playViewCtl.Fadein(true);
				// The pause popup is faded out only when it is shown, which means this is a
				// resume.
				if(_pauseViewCtl.Status == PopupStatus.IN){
					_pauseViewCtl.Fadeout(true);
				}
				
				//튜토리얼 실행
				_tutorialCtl.Resume();
				break;
			case GameStatus.Pause :	//일시정지
				_playViewCtl.Fadeout(true);
				_pauseViewCtl.Fadein(true);
				
				//튜토리얼 일시정지
				_tutorialCtl.Pause();
				isResume = true;
				break;
			case GameStatus.Result :	//결과
				// Stops the player before the result popup appears.
				_playerCtl.UpdateDirection(Vector3.zero, 0f);
				_playViewCtl.Fadeout(true);
				
				// Goal is completed with the flag true, and the two tap tutorials with false.
				CompleteTutorial(TutorialType.Goal);
				_tutorialCtl.CompleteTutorial(TutorialType.SingleTap, false);
				_tutorialCtl.CompleteTutorial(TutorialType.DoubleTap, false);

				ShowResult();
				break;
			case GameStatus.AdsReady :	//광고 준비
				// The video is tried after 2 s. OnVideoAdsShow cancels the 15 s timeout if the ad
				// appears.
				ShowAdsView(true);
				Invoke("ShowVideoAds", 2.0f);
				
				//광고 액세스되지 않을때
				Invoke("OnShowVideoTimeout", 15f);
				break;
		}
		
		// Duration is the alpha change divided by 4, clamped to 0.1–1 s. For example, 0 to 1 takes
		// 0.25 s, and 0 to 0 gives 0, which is raised to 0.1 s. The running tween is stopped first
		// so that two tweens don't set the alpha together.
		float fromAlpha = grp.alpha;
		float toAlpha = isResume ? 1 : 0;
		float time = Mathf.Clamp(Mathf.Abs(toAlpha - fromAlpha) / 4.0f, 0.1f, 1.0f);
		iTween.Stop(_coverUIObj);
		iTween.ValueTo(_coverUIObj, iTween.Hash("from",fromAlpha, "to",toAlpha, "time",time, "easeType",iTween.EaseType.easeOutQuad, "onupdatetarget",gameObject, "onupdate","OnUpdateCover"));
	}
	
	/// 광고 준비
	public void RunAdsReady(){
		_gameCtl.UpdateStatus(GameStatus.AdsReady);
	}
	
	/// 인터스티셜광고 준비
	protected void ShowIntersAds(){
		// The interstitial counter is cleared only when an ad really shows.
		if(AdsManager.Instance.Inters.Show()){
			Singleton<DataManager>.Instance.Ads.ClearIntersCnt();
		}else{
			// Nothing shows, so nothing will close: carry on as a closed ad does.
			OnIntersAdsClosed();
		}
	}

	/// 보상형 비디오 광고 준비
	public void ShowVideoAds(){
		// _isVideoAds is set only on a successful show, and from then on OnFadeout skips
		// interstitials in this scene. The sound stopped here is restarted in OnVideoAdsClosed.
		if(AdsManager.Instance.Video.Show()){
			_isVideoAds = true;
			
			//사운드 멈추기
			Singleton<SoundManager>.Instance.StopAll();
		}
	}
	
	/// 인터스티셜광고 표시
	protected void OnIntersAdsShow(){
		Debug.Log("OnIntersAdsShow ()");
	}
	
	/// 인터스티셜광고 표시 완료
	protected void OnIntersAdsClosed(){
		Debug.Log("OnIntersAdsClose ()");
		
		// If this was the exit interstitial, the scene changes 0.3 s later, because OnCompleteFade
		// skipped the change.
		HideAdsView();
		if(_isIntersAds){
			Invoke("RunGotoScene", 0.3f);
		}
	}
	
	/// 보상형 비디오광고 표시
	protected void OnVideoAdsShow(){
		Debug.Log("OnVideoAdsShow ()");
		
		//광고 액세스되지 않을때
		CancelInvoke("OnShowVideoTimeout");
	}
	
	/// 보상형 비디오광고 표시 완료
	protected void OnVideoAdsClosed(){
		Debug.Log("OnVideoAdsClose ()");
		
		//광고가 준비되었을때
		if(_gameCtl.Status == GameStatus.AdsReady){
			HideAdsView();
			_gameCtl.UpdateStatus(GameStatus.Play);
			
			//사운드 플레이
			SoundManager soundMgr = Singleton<SoundManager>.Instance;
			if(!soundMgr.IsPlayBgm(Constants.BgmType.Game)){
				Singleton<SoundManager>.Instance.PlayBgm(Constants.BgmType.Game);
			}
		}
	}
	
	/// 보상형 비디오 광고 성공
	protected void OnVideoAdsSuccess(int amount){
		Debug.Log("OnVideoAdsSuccess ()");
		
		//1개의 틈을 보여준다.
		PlayUIControl playCtl = _playViewCtl.GetComponent<PlayUIControl>();
		playCtl.ShowHint();
	}
	
	/// 보상형 비디오 광다 실패
	protected void OnVideoAdsFailed(int errorCode){
		Debug.Log("OnVideoAdsFailed ()");
		OSManager.Instance.ShowMessage(string.Empty, Utils.Localize("MSG_VIDEO_FAILED_STOCK"), Utils.Localize("OK"));
	}
	
	/// 보상형 비디오 광고 요청 실패
	protected void OnVideoAdsRequestFailed(int errorCode){
		Debug.Log("OnVideoAdsRequestFailed ()");
		
		//알림뷰일 때
		if(_isAdsView){
			OSManager.Instance.ShowMessage(string.Empty, Utils.Localize("MSG_VIDEO_FAILED_STOCK"), Utils.Localize("OK"));
			HideAdsView();
			
			//광고 액세스되지 않을때
			CancelInvoke("OnShowVideoTimeout");
			_gameCtl.UpdateStatus(GameStatus.Play);
		}
	}
	
	/// 광고 표시 제한시간
	protected void OnShowVideoTimeout(){
		// This runs 15 s after AdsReady unless an ad has shown. It gives up on the video and
		// resumes play.
		if(_gameCtl.Status == GameStatus.AdsReady){
			Debug.Log("OnShowVideoTimeout()");
			AdsManager.Instance.Video.CancelShow();
			HideAdsView();
			_gameCtl.UpdateStatus(GameStatus.Play);
			OSManager.Instance.ShowMessage(string.Empty, Utils.Localize("MSG_VIDEO_FAILED_STOCK"), Utils.Localize("OK"));
		}
	}

	/// 결과
	protected void ShowResult(){
		_resultViewCtl.Fadein(true);
		
		// The blur alpha is reset to 0 before its 2 s tween to 0.4, so the blur never starts from
		// an earlier alpha.
		_blurImg.enabled = true;
		OnUpateBlur(0f);
		iTween.ValueTo(_blurImg.gameObject, iTween.Hash("from",0, "to",0.4f, "time",2.0f, "easeType",iTween.EaseType.easeOutQuad, "onupdatetarget",gameObject, "onupdate","OnUpateBlur"));
		
		AdsManager.Instance.Analytics.SendView(Constants.ANA_VIEW_RESULT);
		
		//평가
		GameData gameDt = Singleton<DataManager>.Instance.Game;
		// The rating dialog appears from number 10 on, and only until it has been answered once.
		// Any answer, including the remind choice, sets IsRated and saves.
		if(!gameDt.IsRated && 10 <= gameDt.NoId){
			OSManager.Instance.ShowRateDialog(
				Utils.Localize("MSG_RATE"),
				Utils.Localize("RATE"),
				Utils.Localize("LATER"),
				Utils.Localize("DECLINED"),
				delegate(OSManager.DialogResult result) {
					gameDt.IsRated = true;
					Singleton<DataManager>.Instance.Save();
					switch(result){
						case OSManager.DialogResult.RATED :
							// Only RATED opens the platform's review page; other platforms open
							// nothing.
							switch(Application.platform){
								case RuntimePlatform.IPhonePlayer :	//아이폰 앱
									Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=APP_STORE_ID");
									break;
								case RuntimePlatform.Android : 		//안드로이드 앱
									Application.OpenURL("market://details?id=PLAY_STORE_PACKAGE_ID");
									break;
							}
							break;
						case OSManager.DialogResult.REMIND :
							break;
						case OSManager.DialogResult.DECLINED :
							break;
					}
				}
			);
		}
	}
	
	/// 광고 화면
	protected void ShowAdsView(bool isAnim = true){
		// Blocking raycasts stops touches reaching the game under the ads view. The animated path
		// always starts from alpha 0 and lasts 0.25 s. _isAdsView is read by
		// OnVideoAdsRequestFailed.
		_adsViewGrp.blocksRaycasts = true;
		float fromAlpha = 0;
		float toAlpha = 1;
		float time = Mathf.Clamp(Mathf.Abs(toAlpha - fromAlpha) / 4.0f, 0.1f, 1.0f);
		if(isAnim){
			_adsViewGrp.alpha = fromAlpha;
			iTween.Stop(_adsViewGrp.gameObject);
			iTween.ValueTo(_adsViewGrp.gameObject, iTween.Hash("from",fromAlpha, "to",toAlpha, "time",time, "easeType",iTween.EaseType.easeOutQuad, "onupdatetarget",gameObject, "onupdate","OnUpdateAdsView"));
		}else{
			_adsViewGrp.alpha = toAlpha;
		}
		
		_isAdsView = true;
	}
	
	/// 광고 화면 감추기
	protected void HideAdsView(bool isAnim = true){
		// This mirrors ShowAdsView: touches pass through again, and the animated path runs from
		// alpha 1 to 0 in 0.25 s.
		_adsViewGrp.blocksRaycasts = false;
		float fromAlpha = 1;
		float toAlpha = 0;
		float time = Mathf.Clamp(Mathf.Abs(toAlpha - fromAlpha) / 4.0f, 0.1f, 1.0f);
		if(isAnim){
			_adsViewGrp.alpha = fromAlpha;
			iTween.Stop(_adsViewGrp.gameObject);
			iTween.ValueTo(_adsViewGrp.gameObject, iTween.Hash("from",fromAlpha, "to",toAlpha, "time",time, "easeType","easeOutQuad", "onupdatetarget",gameObject, "onupdate","OnUpdateAdsView"));
		}else{
			_adsViewGrp.alpha = toAlpha;
		}
		
		_isAdsView = false;
	}
	
	/// 광고 화면 갱신
	public void OnUpdateAdsView(float alpha){
		// This and OnUpateBlur and OnUpdateCover are named as strings in the iTween onupdate
		// hashes, so renaming any of them means changing those strings too.
		_adsViewGrp.alpha = alpha;
	}
	
	/// 블러갱신
	public void OnUpateBlur(float a){
		Color tintClr = _blurImg.color;
		tintClr.a = a;
		_blurImg.color = tintClr;
	}
	
	/// 커버갱신
	public void OnUpdateCover(float alpha){
		CanvasGroup grp = _coverUIObj.GetComponent<CanvasGroup>();
		grp.alpha = alpha;
	}
	
	/// 페이드 완료
	public void OnCompleteFade(){
		FadeViewControl fadeCtl = _fadeUIObj.GetComponent<FadeViewControl>();
		// IsFlip true is the Init fade-in and needs no action. A fade-out changes the scene unless
		// an interstitial is pending.
		if(fadeCtl.IsFlip){
			//시작 완료
		}else{
			if(!_isIntersAds){
				RunGotoScene();
			}
		}
	}
	#endregion
}
#endregion
