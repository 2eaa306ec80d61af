/*
 * Controls the mode menu scene. It slides one wide UI strip sideways between the top, stage-select
 * and stage-number screens, fades header and footer popups, and dims the screen with a cover
 * behind the info and purchase footers. Start restores the screen saved in GameData and plays a
 * fade-in. GotoGameScene plays a fade-out whose completion callback, OnCompleteFade, loads
 * GameScene. Sound toggling, store links and in-app purchase callbacks for the upgrade product are
 * also handled here, with state saved through the DataManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

/// <summary>
/// Screens in strip order: ShowView moves the strip to x 0, minus one root width and minus two root
/// widths respectively.
/// </summary>
public enum ModeShowType
{
	/// <summary>
	/// トップ
	/// </summary>
	Top,
	/// <summary>
	/// ステージ選択
	/// </summary>
	Stage,
	/// <summary>
	/// ステージ番号選択
	/// </summary>
	StageNo,
}

public class ModeViewControl : RootViewControl
{
	#region オブジェクト
	[SerializeField] protected ModeControl	_modeCtl;
	#endregion

	#region コンテンツ
	[SerializeField]	[Space(20)]	protected RectTransform	_rootTf;
	[SerializeField] protected RectTransform	_uiViewTf;
	[SerializeField] protected RectTransform	_topViewTf;
	[SerializeField] protected RectTransform	_stageViewTf;
	[SerializeField] protected RectTransform	_no1ViewTf;
	[SerializeField] protected RectTransform	_no2ViewTf;
	[SerializeField]	[Space(20)]	protected PopupControl	_modeHeaderCtl;
	[SerializeField] protected PopupControl	_modeFooterCtl;
	[SerializeField] protected PopupControl	_infoFooterCtl;
	[SerializeField] protected PopupControl	_purchaseFooterCtl;
	[SerializeField] protected PopupControl	_noHeaderCtl;
	[SerializeField]	[Space(20)]	protected ModeStageViewControl	_stageViewCtl;
	[SerializeField]	protected ModeStageNoViewControl	_noView1Ctl;
	[SerializeField]	protected ModeStageNoViewControl	_noView2Ctl;
	[SerializeField] protected CanvasGroup		_coverGrp;
	[SerializeField]	protected FadeViewControl		_fadeViewCtl;
	[SerializeField]	[Space(20)]	protected CanvasGroup		_soundOnBtnGrp;
	[SerializeField] protected CanvasGroup		_soundOffBtnGrp;
	[SerializeField]	protected Text			_stageSubTxt;
	[SerializeField]	protected Text			_stageNoTxt;
	[SerializeField]	protected Text			_stageNoSubTxt;
	[SerializeField]	protected Text			_verTxt;
	[SerializeField] protected Button			_upgradeBtn;
	[SerializeField] protected Button			_restoreBtn;
	#endregion

	#region パラメータ
	/// <summary>
	/// Screen currently shown; ShowView compares requests against it.
	/// </summary>
	public ModeShowType	_showType;
	#endregion

	#region キャッシュ
	/// <summary>
	/// Set only when a purchase starts while the upgrade button is enabled, so completion analytics
	/// are sent just for user-started purchases; reset after an upgrade completion or a failure.
	/// </summary>
	protected bool			_isPurchase;
	/// <summary>
	/// Latches on the first GotoGameScene so repeated taps cannot start a second fade-out.
	/// </summary>
	protected bool			_isReplaceScene;
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		AdsManager.Instance.Init();
		_modeHeaderCtl.gameObject.SetActive(true);
		_modeFooterCtl.gameObject.SetActive(true);
		_infoFooterCtl.gameObject.SetActive(true);
		_noHeaderCtl.gameObject.SetActive(true);
		_purchaseFooterCtl.gameObject.SetActive(true);
		_coverGrp.gameObject.SetActive(true);
		// Cover starts transparent and lets taps through until a footer opens.
		_coverGrp.blocksRaycasts	= false;
		_coverGrp.alpha			= 0;

		// アップグレード＆リストアボタンのアクティブ化
		if (Application.platform == RuntimePlatform.Android) {
			// On Android the upgrade button is centred horizontally, and the restore button is
			// hidden and made untappable.
			RectTransform upgradeRectTf		= _upgradeBtn.GetComponent<RectTransform>();
			CanvasGroup restoreCanvasGrp	= _restoreBtn.GetComponent<CanvasGroup>();
			if (upgradeRectTf != null) {
				Vector2 pos					= upgradeRectTf.anchoredPosition;
				pos.x						= 0;
				upgradeRectTf.anchoredPosition	= pos;
			}
			if (restoreCanvasGrp != null) {
				restoreCanvasGrp.blocksRaycasts	= false;
				restoreCanvasGrp.alpha		= 0;
			}
		}
	}
	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
		// UIの初期位置設定
		Vector2 rootSize			= _rootTf.sizeDelta;
		// The stage screen sits one root width to the right and both number screens two widths to
		// the right, on top of each other; ShowView picks one with their canvas groups.
		Vector3 uiPos				= _stageViewTf.anchoredPosition3D;
		uiPos.x					= rootSize.x;
		_stageViewTf.anchoredPosition3D	= uiPos;
		Vector3 uiPos2				= _no2ViewTf.anchoredPosition3D;
		uiPos2.x					= rootSize.x * 2;
		_no1ViewTf.anchoredPosition3D	= uiPos2;
		_no2ViewTf.anchoredPosition3D	= uiPos2;

		// アップグレードボタンの更新
		_upgradeBtn.interactable	= !Singleton<DataManager>.Instance.Game.IsUpgrade;

		// サウンドボタンの更新
		UpdateSoundBtn();

		// ビューの初期化
		DataManager dataMng	= Singleton<DataManager>.Instance;
		GameData gameData		= dataMng.Game;
		StageData stageData	= dataMng.NewestStageData();
		Image fadeImg			= _fadeViewCtl.GetComponent<Image>();
		fadeImg.color			= stageData.GetFadeColor();
		// Opens the saved screen without sliding. The top screen fades from black over 1 s; the
		// others fade from the newest stage's color.
		switch(gameData.ModeShowType) {
			case ModeShowType.Stage:
				ShowView(ModeShowType.Stage, false);
				break;
			case ModeShowType.StageNo:
				ShowView(ModeShowType.StageNo, false);
				break;
			default:
				ShowView(ModeShowType.Top, false);
				fadeImg.color			= Color.black;
				_fadeViewCtl.Duration	= 1.0f;
				break;
		}
		// Written after the switch so that the next load of this scene opens on the number screen.
		gameData.ModeShowType	= ModeShowType.StageNo;

		// フェードイン
		_fadeViewCtl.IsFlip	= true;
		// IsFlip true marks a fade-in, which OnCompleteFade ignores.
		_fadeViewCtl.Play();

		// ビルドバージョンの更新
		_verTxt.text = string.Format("ver{0}", Constants.CMM_VERSION);

		// BGM starts half a second later; PlayBgmGame skips it if the game BGM is already playing.
		Invoke("PlayBgmGame", 0.5f);
	}
	/// <summary>
	/// ゲーム用BGM再生
	/// </summary>
	protected void PlayBgmGame()
	{
		SoundManager soundMng	= Singleton<SoundManager>.Instance;
		if (!soundMng.IsPlayBgm(Constants.BgmType.Game)) {
			Singleton<SoundManager>.Instance.PlayBgm(Constants.BgmType.Game);
		}
	}
	/// <summary>
	/// 更新
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// ゲームシーン遷移
	/// </summary>
	public void GotoGameScene()
	{
		// Only the first call fades out; later calls return at once.
		if (_isReplaceScene) {
			return;
		}
		_isReplaceScene	= true;
		StageData stageData	= Singleton<DataManager>.Instance.SelectedStageData();
		// The fade takes the selected stage's color when one exists; otherwise the image keeps its
		// current color.
		if (stageData != null) {
			Image fadeImg			= _fadeViewCtl.GetComponent<Image>();
			fadeImg.color			= stageData.GetFadeColor();
		}
		// IsFlip false makes OnCompleteFade load the game scene when this 0.5 s fade ends.
		_fadeViewCtl.IsFlip	= false;
		_fadeViewCtl.Duration	= 0.5f;
		_fadeViewCtl.Play();
	}
	/// <summary>
	/// カバー表示
	/// </summary>
	protected void ShowCoverView()
	{
		// Taps are blocked at once, before the cover has faded in.
		_coverGrp.blocksRaycasts	= true;
		float fromAlpha			= _coverGrp.alpha;
		float alpha				= 1.0f;
		// Duration is a quarter of the alpha change clamped to 0.1–1 s: 0→1 takes 0.25 s, and from
		// 0.8 the 0.05 s result is raised to 0.1 s.
		float time				= Mathf.Clamp(Mathf.Abs(alpha - fromAlpha) / 4f, 0.1f, 1.0f);
		iTween.Stop(_coverGrp.gameObject);
		iTween.ValueTo(_coverGrp.gameObject, iTween.Hash("from", fromAlpha, "to", alpha, "time", time, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateCover"));
	}
	/// <summary>
	/// カバー非表示
	/// </summary>
	protected void HideCoverView()
	{
		// Taps pass through at once, even while the cover is still fading out.
		_coverGrp.blocksRaycasts	= false;
		float fromAlpha			= _coverGrp.alpha;
		float alpha				= 0f;
		float time				= Mathf.Clamp(Mathf.Abs(alpha - fromAlpha) / 4f, 0.1f, 1.0f);
		iTween.Stop(_coverGrp.gameObject);
		iTween.ValueTo(_coverGrp.gameObject, iTween.Hash("from", fromAlpha, "to", alpha, "time", time, "easeType", "easeInQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateCover"));
	}
	/// <summary>
	/// 購入フッター表示
	/// </summary>
	public void ShowPurchaseFooter()
	{
		// Cover and purchase footer come in while the mode footer goes; HidePurchaseFooter
		// reverses all three.
		ShowCoverView();
		_purchaseFooterCtl.Fadein(true);
		_modeFooterCtl.Fadeout(true);
	}
	/// <summary>
	/// 購入フッター非表示
	/// </summary>
	public void HidePurchaseFooter()
	{
		HideCoverView();
		_purchaseFooterCtl.Fadeout(true);
		_modeFooterCtl.Fadein(true);
	}
	/// <summary>
	/// 開発者紹介画面へ
	/// </summary>
	public void OpenUrlFenmerio()
	{
		OSManager.Instance.RunFeedback(FeedbackType.Light);
		Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Tap);
		string url	= string.Empty;
		// iPhone players get one URL and every other platform the other.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			url		= "itms-apps://itunes.com/apps/exampledeveloper";
		} else {
			url		= "market://search?q=pub:exampledeveloper";
		}
		Application.OpenURL(url);
	}
	/// <summary>
	/// 会社紹介画面へ
	/// </summary>
	public void OpenUrlPrireren()
	{
		OSManager.Instance.RunFeedback(FeedbackType.Light);
		Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Tap);
		string url	= string.Empty;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			url		= "https://www.studio.example/";
		} else {
			url		= "https://www.studio.example/";
		}
		Application.OpenURL(url);
	}
	/// <summary>
	/// ステージ選択画面へ
	/// </summary>
	public void ShowStageView()
	{
		GameData gameData	= Singleton<DataManager>.Instance.Game;
		// First visit skips stage select: the player goes straight to stage 0, number 1. IsPlay is
		// saved before the fade so later taps open the stage screen instead.
		if (!gameData.IsPlay) {
			OSManager.Instance.RunFeedback(FeedbackType.Light);
			Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Tap);
			// プレイフラグが立っていないので直接何番の１
			gameData.StageId	= 0;
			gameData.NoId		= 1;
			gameData.IsPlay	= true;
			Singleton<DataManager>.Instance.Save();
			GotoGameScene();
		} else {
			// トップからの遷移のみ演出
			if (_showType == ModeShowType.Top) {
				OSManager.Instance.RunFeedback(FeedbackType.Light);
				Singleton<SoundManager>.Instance.PlaySound(Constants.SoundType.Tap);
			}
			ShowView(ModeShowType.Stage);
		}
	}
	/// <summary>
	/// ステージ選択画面へ
	/// </summary>
	public void ShowStageNoView()
	{
		ShowView(ModeShowType.StageNo);
	}
	/// <summary>
	/// Information UIを表示
	/// </summary>
	public void ShowInfoFooter()
	{
		// Same cover fade-in as ShowCoverView, then the mode footer is swapped for the info
		// footer.
		_coverGrp.blocksRaycasts	= true;
		float fromAlpha			= _coverGrp.alpha;
		float alpha				= 1.0f;
		float time				= Mathf.Clamp(Mathf.Abs(alpha - fromAlpha) / 4f, 0.1f, 1.0f);
		iTween.Stop(_coverGrp.gameObject);
		iTween.ValueTo(_coverGrp.gameObject, iTween.Hash("from", fromAlpha, "to", alpha, "time", time, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateCover"));
		_infoFooterCtl.Fadein(true);
		_modeFooterCtl.Fadeout(true);
	}
	/// <summary>
	/// Information UIを閉じる
	/// </summary>
	public void HideInfoFooter()
	{
		// Same cover fade-out as HideCoverView, then the info footer is swapped back for the mode
		// footer.
		_coverGrp.blocksRaycasts	= false;
		float fromAlpha			= _coverGrp.alpha;
		float alpha				= 0f;
		float time				= Mathf.Clamp(Mathf.Abs(alpha - fromAlpha) / 4f, 0.1f, 1.0f);
		iTween.Stop(_coverGrp.gameObject);
		iTween.ValueTo(_coverGrp.gameObject, iTween.Hash("from", fromAlpha, "to", alpha, "time", time, "easeType", "easeInQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateCover"));
		_infoFooterCtl.Fadeout(true);
		_modeFooterCtl.Fadein(true);
	}
	/// <summary>
	/// サウンドのON/OFF切り替え
	/// </summary>
	public void ToggleSoundBtn()
	{
		GameData gameData	= Singleton<DataManager>.Instance.Game;
		// The setting is flipped and saved before it is acted on.
		bool isSound		= !gameData.IsSound;
		gameData.IsSound	= isSound;
		Singleton<DataManager>.Instance.Save();

		if (gameData.IsSound) {
			PlayBgmGame();
		} else {
			Singleton<SoundManager>.Instance.StopAll();
		}
		// The button swap waits 0.18 s; Invoke finds UpdateSoundBtn by its name string.
		Invoke("UpdateSoundBtn", 0.18f);
	}
	/// <summary>
	/// サウンドボタン更新
	/// </summary>
	public void UpdateSoundBtn()
	{
		// Exactly one of the two sound buttons is visible and tappable at a time.
		if (Singleton<DataManager>.Instance.Game.IsSound) {
			_soundOnBtnGrp.blocksRaycasts		= true;
			_soundOnBtnGrp.alpha				= 1;
			_soundOffBtnGrp.blocksRaycasts	= false;
			_soundOffBtnGrp.alpha				= 0;
		} else {
			_soundOnBtnGrp.blocksRaycasts	= false;
			_soundOnBtnGrp.alpha			= 0;
			_soundOffBtnGrp.blocksRaycasts	= true;
			_soundOffBtnGrp.alpha			= 1;
		}
	}

	public void ShowView(ModeShowType type, bool isAnim=true)
	{
		// A request for the current screen returns without sliding, refreshing panels or sending
		// analytics.
		if (_showType == type) {
			return;
		}
		ModeShowType oldShowType	= _showType;
		_showType				= type;

		DataManager dataMng	= Singleton<DataManager>.Instance;
		GameData gameData		= Singleton<DataManager>.Instance.Game;
		CanvasGroup ui1CanvasGrp	= _no1ViewTf.GetComponent<CanvasGroup>();
		CanvasGroup ui2CanvasGrp	= _no2ViewTf.GetComponent<CanvasGroup>();
		Vector2 rootSize		= _rootTf.sizeDelta;
		// The tween starts from the strip's current x, so an interrupted slide continues from
		// where it stopped.
		float fromX			= _uiViewTf.anchoredPosition3D.x;
		float toX				= fromX;

		switch (_showType) {
			case ModeShowType.Top:
				toX				= 0;
				if (oldShowType != ModeShowType.Top) {
					AdsManager.Instance.Analytics.SendView(Constants.ANA_VIEW_TOP);
				}
				break;
			case ModeShowType.Stage:
				toX				= -rootSize.x;
				_modeHeaderCtl.Fadein(true);
				_modeFooterCtl.Fadein(true);
				_noHeaderCtl.Fadeout(true);
				_stageViewCtl.UpdateView();

				// 完了率の計算
				int allCount	= 0;
				int clearCount	= 0;
				for (int i = 0; i < dataMng.StageList.Count; i++) {
					StageData listStageData	= dataMng.StageList[i];
					allCount			+= listStageData.GetCount();
					clearCount			+= listStageData.GetClearCount();
				}
				// Completion over all stages is rounded to a whole percent by the "0." format,
				// e.g. 7 cleared of 30 gives 23.33 and shows "23%".
				_stageSubTxt.text		= string.Format("{0:0.}%", (float)clearCount / (float)allCount * 100f);

				// Mode-view analytics are sent only when arriving from the top screen, not when
				// coming back from the number screen.
				if (oldShowType != ModeShowType.Stage && oldShowType != ModeShowType.StageNo) {
					AdsManager.Instance.Analytics.SendView(Constants.ANA_VIEW_MODE);
				}
				break;
			case ModeShowType.StageNo:
				StageData stageData	= Singleton<DataManager>.Instance.SelectedStageData();
				toX				= -rootSize.x * 2f;
				_modeHeaderCtl.Fadeout(true);
				_noHeaderCtl.Fadein(true);
				_modeFooterCtl.Fadeout(true);
				_stageNoTxt.text		= stageData.Name;
				_stageNoSubTxt.text	= string.Format("{0:0.}%", stageData.GetCompleteRate() * 100f);

				// ステージなしビューの更新
				if (gameData.StageId == 0) {
					ui1CanvasGrp.alpha			= 1;
					ui1CanvasGrp.blocksRaycasts	= true;
					ui2CanvasGrp.alpha			= 0;
					ui2CanvasGrp.blocksRaycasts	= false;
					_noView1Ctl.UpdateView();
				} else {
					ui1CanvasGrp.alpha			= 0;
					ui1CanvasGrp.blocksRaycasts	= false;
					ui2CanvasGrp.alpha			= 1;
					ui2CanvasGrp.blocksRaycasts	= true;
					_noView2Ctl.UpdateView();
				}

				// ゲームビューの更新
				_modeCtl.UpdateView();
				break;
		}

		// 位置変更
		iTween.Stop(gameObject);
		// The Stop above cancels any running slide; without animation the strip jumps straight to
		// toX.
		if (isAnim) {
			iTween.ValueTo(gameObject, iTween.Hash("from", fromX, "to", toX, "time", 0.3f, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdateMove"));
		} else {
			OnUpdateMove(toX);
		}
	}
	/// <summary>
	/// 移動更新
	/// </summary>
	/// <param name="x">X座標</param>
	protected void OnUpdateMove(float x)
	{
		Vector3 pos		= _uiViewTf.anchoredPosition3D;
		pos.x			= x;
		_uiViewTf.anchoredPosition3D = pos;
	}
	/// <summary>
	/// カバー更新
	/// </summary>
	/// <param name="alpha">アルファ値</param>
	public void OnUpdateCover(float alpha)
	{
		_coverGrp.alpha	= alpha;
	}
	/// <summary>
	/// フェード完了
	/// </summary>
	public void OnCompleteFade()
	{
		// フリップフラグが立っている場合はゲーム側でフェードアウトするのでこっちではスルー
		if (_fadeViewCtl.IsFlip) {
		} else {
			// Reached only when IsFlip is false, as GotoGameScene sets it.
			SceneManager.LoadScene("GameScene");
		}
	}

	/// <summary>
	/// 購入開始
	/// </summary>
	public void OnPurchaseStart()
	{
		// A purchase counts as user-started only while the upgrade button is still enabled.
		if (_upgradeBtn.interactable) {
			_isPurchase				= true;
		}
	}
	/// <summary>
	/// リストア開始
	/// </summary>
	public void OnRestoreStart()
	{
	}
	/// <summary>
	/// 購入完了
	/// </summary>
	/// <param name="product">プロダクト</param>
	public void OnPurchaseComplete(Product product)
	{
		Debug.Log("OnPurchaseComplete: " + product.definition.id + ", " +product.definition.storeSpecificId + ", " + product.availableToPurchase);
		DataManager dataMng	= Singleton<DataManager>.Instance;
		// Only the upgrade product is handled; other ids change nothing, _isPurchase included.
		switch (product.definition.id) {
			case "upgrade":
				// An already upgraded game skips validation and messages and only resets
				// _isPurchase.
				if (!dataMng.Game.IsUpgrade) {
					// A valid receipt sends analytics for user-started purchases, shows the
					// completion message, releases and saves the upgrade, and disables the button
					// so it cannot be bought again.
					if (OSManager.Instance.ValidateReceipt(product.receipt)) {
						Debug.Log("アップグレードが有効になりました！");
						if (_isPurchase) {
							AdsManager.Instance.Analytics.SendEvent(Constants.ANA_PURCHASE_CAT, Constants.ANA_PURCHASE_ACT_COMP, Constants.ANA_PURCHASE_LBL_UPGRADE, Constants.ANA_PURCHASE_VAL_UPGRADE);
						}

						// 購入完了のアラートを表示する
						OSManager.Instance.ShowMessage(string.Empty, Utils.Localize("MSG_IAP_UPGRADE_COMPLETE"), Utils.Localize("OK"), null);
						dataMng.Game.ReleaseUpgrade();
						dataMng.Save();

						// アップグレードボタンの更新
						_upgradeBtn.interactable	= false;
					} else {
						// The receipt-failure text is inserted into the generic failure format.
						string message	= string.Format(Utils.Localize("MSG_IAP_UPGRADE_FAILED"), Utils.Localize("MSG_IAP_UPGRADE_FAILED_RECEIPT"));
						OSManager.Instance.ShowMessage(string.Empty, message, Utils.Localize("OK"), null);
					}
				}
				_isPurchase			= false;
				break;
		}
	}
	/// <summary>
	/// 購入失敗
	/// </summary>
	/// <param name="product">プロダクト</param>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("OnPurchaseFailed (" + product + ", " + reason + ")");
		// The failure reason fills the same format; _isPurchase is reset so the next completion is
		// judged afresh.
		string message	= string.Format(Utils.Localize("MSG_IAP_UPGRADE_FAILED"), reason);
		OSManager.Instance.ShowMessage(string.Empty, message, Utils.Localize("OK"), null);
		_isPurchase			= false;
	}

	/// <summary>
	/// リストア完了
	/// </summary>
	public void OnRestoreComplete()
	{
		Debug.Log("OnRestoreComplete");
		OSManager.Instance.ShowMessage(string.Empty, Utils.Localize("MSG_IAP_RESTORE"), Utils.Localize("OK"), null);
	}
}
