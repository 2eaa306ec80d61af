// GameScene, the frame of every level (camera, stage, player, stars, sky and the UI: play, pause and
// result views, tutorial, cover, fade, ads view), built with the fewest objects that its scripts
// reach; GameControl loads the level (LevelScene) beside it. Tappable names: Pause, Hint, CameraReset
// (play view), Resume, PauseRestart, PauseMode (pause view), Next, Restart, Mode, Share (result view).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	public static class GameScene
	{
		public static void Build(string sceneName)
		{
			// First, so its Awake loads the level before the rest wakes; its fields and events are set at the end.
			var game = Make.Add<GameControl>(Make.Obj("GameControl", null, "GameController"));

			// The camera turns around the maze's centre at GameCameraControl's distance (10).
			var camera = Make.Obj("MainCamera", null, "MainCamera");
			Make.Add<Camera>(camera);
			camera.transform.rotation = Quaternion.Euler(30, -45, 0);
			camera.transform.position = camera.transform.rotation * new Vector3(0, 0, -10);
			var cameraTarget = Make.Obj("CameraTarget");
			RenderSettings.skybox = new Material("Skybox");
			Make.Sound();
			var bg = Make.Add<GameBgControl>(Make.Obj("Bg"));
			// _maxCount stays small to run fast.
			var stars = Make.Add<GameStarsControl>(Make.Obj("Stars"), "_starPrefab", ModeScene.StarPrefab(), "_maxCount", 21);

			// The stage that turns the maze (it takes the maze in at Start), and the player.
			var stage = Make.Obj("Stage");
			var stageCtl = Make.Add<GameStageControl>(stage);
			var player = Make.Obj("Player", null, "Player");
			player.AddComponent<CharacterController>();
			var model = Make.Obj("PlayerModel", player.transform);
			model.AddComponent<Animator>();
			var eyeCtl = Make.Add<EyeRotationScript>(model, "eye", Make.Obj("PlayerEye", model.transform));
			var bubble = Make.Obj("PlayerBubble", player.transform).AddComponent<Renderer>();
			bubble.sharedMaterial = new Material("Bubble");
			var sensors = Make.Add<PlayerSensorGroupControl>(Make.Obj("PlayerSensors", player.transform));
			var playerTarget = Make.Obj("PlayerTarget");
			var cameraCtl = Make.Add<GameCameraControl>(camera, "_targetObj", cameraTarget.transform, "_playerObj", player.transform);

			// The canvas: GameUIControl sits on its root, where PlayUIControl looks for it.
			var canvas = Make.Ui("Canvas", null, 750, 1334);
			GameUIControl ui = null;
			PlayUIControl playUI = null;
			UnityAction Call(System.Action<GameUIControl> a) { return () => a(ui); }
			UnityAction CallPlay(System.Action<PlayUIControl> a) { return () => a(playUI); }

			// The play view: a header (pause, hint, level name) and a footer (camera reset) that slide,
			// the direction pad and the rotation area.
			var playView = Make.Ui("PlayView", canvas.transform, 750, 1334);
			var header = Popup(playView.transform, "PlayHeader", PopupPositionType.TOP, 150, 592);
			var stageTxt = Make.Text("StageText", header.transform);
			ModeScene.Btn("Pause", header.transform, Call(v => v.OnRunPause())).transform.localPosition = new Vector3(-300, 0, 0);
			var hint = ModeScene.Btn("Hint", header.transform, CallPlay(p => p.OnShowHintConfirm()));
			hint.transform.localPosition = new Vector3(300, 0, 0);
			Make.Text("HintLabel", hint.transform, "HINT");
			var footer = Popup(playView.transform, "PlayFooter", PopupPositionType.BOTTOM, 150, -592);
			// Held hidden until the first turn of the camera shows it.
			var footerGrp = footer.GetComponent<CanvasGroup>();
			footerGrp.alpha = 0;
			footerGrp.blocksRaycasts = false;
			ModeScene.Btn("CameraReset", footer.transform, CallPlay(p => p.OnRunDefaultPositionCamera())).transform.localPosition = new Vector3(300, 0, 0);
			var pad = Make.Ui("DirectionBtn", playView.transform, 750, 1334);
			var padBase = Make.Ui("DirectionBase", pad.transform, 120, 120);
			padBase.AddComponent<Image>();
			padBase.AddComponent<Animator>();
			var padControl = Make.Ui("DirectionPad", pad.transform, 60, 60);
			padControl.AddComponent<Image>();
			padControl.AddComponent<Animator>();
			var direction = Make.Add<DirectionBtnControl>(pad, "_controlObj", padControl, "_baseObj", padBase);
			var rotationBtn = Make.Ui("RotationBtn", playView.transform, 750, 1334);
			var rotation = Make.Add<RotationBtnControl>(rotationBtn, "_controlImg", Make.Ui("RotationArea", rotationBtn.transform, 750, 1334).AddComponent<Image>());
			var playGroup = Make.Add<PopupGroupControl>(playView, "_fadeList", new List<FadeControl> { header, footer });
			playUI = Make.Add<PlayUIControl>(playView, "_gameCtl", game, "_footerCtl", footer, "_hintBtn", hint, "_stageTxt", stageTxt,
				"_directionBtnCtl", direction, "_rotationBtnCtl", rotation);

			// The tutorial: one part per type, each with its balloon (arrow, then check).
			var tutorial = Make.Ui("Tutorial", canvas.transform, 750, 1334);
			TutorialPartControl Part(string type, string target)
			{
				var part = Make.Ui("Tutorial" + type, tutorial.transform, 750, 1334);
				part.AddComponent<CanvasGroup>();
				part.AddComponent<Animator>();
				var balloon = Make.Ui("Balloon" + type, part.transform, 300, 120);
				balloon.AddComponent<Animator>();
				var arrow = Make.Ui("Arrow" + type, balloon.transform).AddComponent<Animator>();
				var check = Make.Ui("Check" + type, balloon.transform).AddComponent<Animator>();
				var balloonCtl = Make.Add<BalloonControl>(balloon, "_targetName", target, "_offsetPos", new Vector2(0, 120), "_arrowAnim", arrow, "_checkAnim", check);
				return Make.Add<TutorialPartControl>(part, "_balloonCtl", balloonCtl, "_balloonShowType", BalloonShowType.Arrow);
			}
			var tutorialCtl = Make.Add<TutorialControl>(tutorial, "_tutorial1Ctl", Part("SingleTap", "Player"), "_tutorial2Ctl", Part("Goal", "Goal"),
				"_tutorial3Ctl", Part("Stairs", "Stairs"), "_tutorial4Ctl", Part("DoubleTap", "Player"));

			// The blur behind the result and the cover behind the pause view.
			var blur = Make.Ui("Blur", canvas.transform, 750, 1334).AddComponent<Image>();
			var cover = Make.Ui("Cover", canvas.transform, 750, 1334);
			cover.AddComponent<Image>();
			cover.AddComponent<CanvasGroup>();

			// The pause view: its panel slides up from the bottom.
			var pauseView = Make.Ui("PauseView", canvas.transform, 750, 1334);
			var pausePanel = Popup(pauseView.transform, "PausePanel", PopupPositionType.BOTTOM, 400, 0);
			ModeScene.Btn("Resume", pausePanel.transform, Call(v => v.OnRunResume())).transform.localPosition = new Vector3(0, 120, 0);
			ModeScene.Btn("PauseRestart", pausePanel.transform, Call(v => v.OnFadeout(1))).transform.localPosition = new Vector3(-120, -60, 0);
			ModeScene.Btn("PauseMode", pausePanel.transform, Call(v => v.OnFadeout(3))).transform.localPosition = new Vector3(120, -60, 0);
			var pauseGroup = Make.Add<PopupGroupControl>(pauseView, "_fadeList", new List<FadeControl> { pausePanel });

			// The result view: the level's name and "clear" over a panel of buttons that slides up.
			var resultView = Make.Ui("ResultView", canvas.transform, 750, 1334);
			var clearStage = Make.Text("ClearStageText", resultView.transform);
			clearStage.gameObject.AddComponent<TypefaceAnimator>();
			clearStage.transform.localPosition = new Vector3(0, 300, 0);
			var clear = Make.Text("ClearText", resultView.transform, "CLEAR");
			clear.gameObject.AddComponent<TypefaceAnimator>();
			clear.transform.localPosition = new Vector3(0, 200, 0);
			var resultPanel = Popup(resultView.transform, "ResultPanel", PopupPositionType.BOTTOM, 400, -467);
			ModeScene.Btn("Next", resultPanel.transform, Call(v => v.OnFadeout(2))).transform.localPosition = new Vector3(0, 100, 0);
			ModeScene.Btn("Restart", resultPanel.transform, Call(v => v.OnFadeout(1))).transform.localPosition = new Vector3(-240, -60, 0);
			ModeScene.Btn("Mode", resultPanel.transform, Call(v => v.OnFadeout(3))).transform.localPosition = new Vector3(0, -60, 0);
			var share = ModeScene.Btn("Share", resultPanel.transform, Call(v => v.Share()));
			share.transform.localPosition = new Vector3(240, -60, 0);
			var resultCtl = Make.Add<ResultViewControl>(resultView, "_fadeList", new List<FadeControl> { resultPanel },
				"_clearStageTxt", clearStage, "_clearTxt", clear, "_shareImg", share.GetComponent<Image>());

			// The fade over everything, starting opaque (GameStatus.Init fades it out), and the ads view with its spinner.
			var fade = Make.Ui("Fade", canvas.transform, 750, 1334);
			var fadeCtl = Make.Add<FadeViewControl>(fade, "_threshold", 1f, "OnStart", new UnityEvent(), "OnComplete", new UnityEvent());
			fadeCtl.OnComplete.AddListener(Call(v => v.OnCompleteFade()));
			var adsView = Make.Ui("AdsView", canvas.transform, 750, 1334);
			var adsGrp = adsView.AddComponent<CanvasGroup>();
			adsView.AddComponent<Image>();
			Make.Add<IndicatorControl>(Make.Ui("Indicator", adsView.transform, 80, 80));

			ui = Make.Add<GameUIControl>(canvas, "_gameCtl", game, "_pauseViewCtl", pauseGroup, "_playViewCtl", playGroup, "_resultViewCtl", resultCtl,
				"_tutorialCtl", tutorialCtl, "_coverUIObj", cover, "_fadeUIObj", fade, "_adsViewGrp", adsGrp, "_blurImg", blur);

			var playerCtl = Make.Add<GamePlayerControl>(player, "_uiCtl", ui, "_gameCtl", game, "_stageCtl", stageCtl, "_sensorCtl", sensors,
				"_modelTf", model.transform, "_eyeCtl", eyeCtl, "_bubbleRenderer", bubble, "_targetTf", playerTarget.transform, "_bodyMaterial", new Material("Body"));
			Make.Add<GameStageControl>(stage, "_playerCtl", playerCtl);
			Make.Add<PlayUIControl>(playView, "_playerCtl", playerCtl);

			// GameControl's fields and its status event, wired to each handler as the inspector does.
			Make.Add<GameControl>(game.gameObject, "_uiCtl", ui, "_stageTf", stage.transform, "_starAllCtl", stars);
			game.OnUpdateStatus.AddListener(ui.OnUpdateGameStatus);
			game.OnUpdateStatus.AddListener(playUI.OnUpdateGameStatus);
			game.OnUpdateStatus.AddListener(stageCtl.OnUpdateGameStatus);
			game.OnUpdateStatus.AddListener(stars.OnUpdateGameStatus);
			game.OnUpdateStatus.AddListener(bg.OnUpdateGameStatus);
			game.OnUpdateStatus.AddListener(cameraCtl.OnUpdateGameStatus);
		}

		/// <summary>A panel that slides from its place (at y) out through the top or the bottom.</summary>
		static PopupControl Popup(Transform parent, string name, PopupPositionType position, float height, float y)
		{
			var go = Make.Ui(name, parent, 750, height);
			go.transform.localPosition = new Vector3(0, y, 0);
			return Make.Add<PopupControl>(go, "_positionType", position);
		}
	}
}
