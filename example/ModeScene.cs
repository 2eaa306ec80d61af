// ModeScene, the first scene (title, stage list, level grids, footers), built with the fewest
// objects that its scripts reach. Tappable names: Title, Stage0..Stage2, PracticeNo1..3,
// StageNo1..20, NoBack, SoundOn, SoundOff, Info, InfoClose, Developer, Company, Purchase,
// PurchaseClose, Upgrade, Restore; StageContent scrolls.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Example
{
	public static class ModeScene
	{
		public static void Build(string sceneName)
		{
			var camera = Make.Obj("Main Camera", null, "MainCamera");
			Make.Add<Camera>(camera, "orthographicSize", 7f);
			// z = -10 sets the camera back from the maze, which is centred on the origin, since a
			// camera looks down +z.
			camera.transform.position = new Vector3(0, 0, -10);
			RenderSettings.skybox = new Material("Skybox");
			Make.Sound();

			// The maze, the player and the sky of the title.
			var maze = Make.Add<ModeMazeControl>(Make.Obj("Maze"), "_sharedMaterial", new Material("Maze"), "_bounds", new Bounds(Vector3.zero, new Vector3(5, 3, 5)));
			var playerRoot = Make.Obj("PlayerRoot");
			var target = Make.Obj("PlayerTarget", playerRoot.transform);
			var player = Make.Obj("Player", playerRoot.transform);
			player.AddComponent<CharacterController>();
			var model = Make.Obj("PlayerModel", player.transform);
			model.AddComponent<Animator>();
			var playerCtl = Make.Add<ModePlayerControl>(player, "_bodyMaterial", new Material("Body"), "_modelTf", model.transform, "_targetTf", target.transform);
			Make.Add<ModeStarsControl>(Make.Obj("Stars"), "_starPrefab", StarPrefab());

			// The canvas and its pages, which slide one root width apiece.
			var canvas = Make.Ui("Canvas", null, 750, 1334);
			// Every full-screen panel is 750 by 1334, the same screen size that Host.Reset sets.
			var topUI = Make.Ui("TopUI", canvas.transform, 750, 1334);
			topUI.AddComponent<CanvasGroup>();
			Make.Text("Logo", topUI.transform, "CUBE MAZE");
			var modeUI = Make.Ui("ModeUI", canvas.transform, 750, 1334);
			modeUI.AddComponent<CanvasGroup>();
			var uiView = Make.Ui("UIView", canvas.transform, 750, 1334);
			// Buttons are wired before ModeViewControl exists. Call closes over this variable, not
			// its value, so each handler reads view only when tapped, after it is assigned at the
			// end of Build. A tap during Build would pass null.
			ModeViewControl view = null;
			UnityAction Call(System.Action<ModeViewControl> a) { return () => a(view); }

			var topView = Make.Ui("TopView", uiView.transform, 750, 1334);
			var title = Make.Text("TitleText", topView.transform, "CUBE MAZE");
			var tap = Make.Text("TapText", topView.transform, "TAP TO START");
			Make.Add<TopViewControl>(topView, "_titleAnim", title.gameObject.AddComponent<TypefaceAnimator>(), "_tapTxt", tap.gameObject.AddComponent<TypefaceAnimator>());
			Make.Button("Title", topView.transform, Call(v => v.ShowStageView())).transform.localPosition = new Vector3(0, -200, 0);
			var verTxt = Make.Text("Version", topView.transform);

			var stageView = Make.Ui("StageView", uiView.transform, 750, 1334);
			var scroll = Make.Ui("StageScroll", stageView.transform, 750, 1334);
			var content = Make.Ui("StageContent", scroll.transform, 750, 1334);
			Make.Add<ScrollRectEx>(scroll, "content", (RectTransform)content.transform, "horizontal", false);
			// Ids 0 to 2 give the tappable Stage0..Stage2, and _stageId carries the same id.
			for (int id = 0; id < 3; id++) {
				var btn = Make.Button("Stage" + id, content.transform).gameObject;
				btn.AddComponent<Animator>();
				var clear = Make.Ui("Stage" + id + "Clear", btn.transform);
				clear.AddComponent<Animator>();
				Make.Add<ModeStageBtnControl>(btn, "_stageId", id, "_nameTxt", Make.Text("Stage" + id + "Name", btn.transform),
					"_scoreTxt", Make.Text("Stage" + id + "Score", btn.transform), "_lockImg", Make.Ui("Stage" + id + "Lock", btn.transform).AddComponent<Image>(),
					"_bgImg", btn.GetComponent<Image>(), "_clearAnim", clear.GetComponent<Animator>());
			}
			var stageViewCtl = Make.Add<ModeStageViewControl>(scroll, "_contentTf", (RectTransform)content.transform);
			// Practice levels 1 to 3 and stage levels 1 to 20, named PracticeNo1..3 and
			// StageNo1..20.
			var no1View = Grid(uiView.transform, "No1View", "PracticeNo", 3);
			var no2View = Grid(uiView.transform, "No2View", "StageNo", 20);

			// Headers, footers, cover and fade.
			var modeHeader = Popup(canvas.transform, "ModeHeader", PopupPositionType.TOP);
			var stageSubTxt = Make.Text("StageRate", modeHeader.transform);
			var noHeader = Popup(canvas.transform, "NoHeader", PopupPositionType.TOP);
			var stageNoTxt = Make.Text("StageName", noHeader.transform);
			var stageNoSubTxt = Make.Text("StageNoRate", noHeader.transform);
			Btn("NoBack", noHeader.transform, Call(v => v.ShowStageView()));
			var modeFooter = Popup(canvas.transform, "ModeFooter", PopupPositionType.BOTTOM);
			var soundOn = Btn("SoundOn", modeFooter.transform, Call(v => v.ToggleSoundBtn())).gameObject.AddComponent<CanvasGroup>();
			var soundOff = Btn("SoundOff", modeFooter.transform, Call(v => v.ToggleSoundBtn())).gameObject.AddComponent<CanvasGroup>();
			Btn("Info", modeFooter.transform, Call(v => v.ShowInfoFooter()));
			Btn("Purchase", modeFooter.transform, Call(v => v.ShowPurchaseFooter()));
			var infoFooter = Popup(canvas.transform, "InfoFooter", PopupPositionType.BOTTOM);
			Btn("InfoClose", infoFooter.transform, Call(v => v.HideInfoFooter()));
			Make.Button("Developer", infoFooter.transform, Call(v => v.OpenUrlFenmerio()));
			Make.Button("Company", infoFooter.transform, Call(v => v.OpenUrlPrireren()));
			var purchaseFooter = Popup(canvas.transform, "PurchaseFooter", PopupPositionType.BOTTOM);
			Btn("PurchaseClose", purchaseFooter.transform, Call(v => v.HidePurchaseFooter()));
			// As Unity IAP's button would: the purchase starts, then the store answers unpaid.
			var product = new Product(new ProductDefinition(Constants.IAP_UPGRADE, "com.example.cubicMaze.upgrade"), true, string.Empty);
			var upgrade = Btn("Upgrade", purchaseFooter.transform, Call(v => {
				v.OnPurchaseStart();
				// The failure lands one simulated second after the start, so the started state
				// lasts at least one frame.
				Host.Schedule(1f, () => v.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
			}));
			upgrade.transform.localPosition = new Vector3(-120, 0, 0);
			var restore = Btn("Restore", purchaseFooter.transform, Call(v => {
				v.OnRestoreStart();
				// Restore always completes, one second later; only the purchase is made to fail.
				Host.Schedule(1f, v.OnRestoreComplete);
			}));
			restore.gameObject.AddComponent<CanvasGroup>();
			var cover = Make.Ui("Cover", canvas.transform, 750, 1334);
			cover.AddComponent<Image>();
			var fade = Make.Ui("Fade", canvas.transform, 750, 1334);
			// OnStart and OnComplete get new UnityEvents so the AddListener below has an event to
			// join.
			var fadeCtl = Make.Add<FadeViewControl>(fade, "OnStart", new UnityEvent(), "OnComplete", new UnityEvent());
			fadeCtl.OnComplete.AddListener(Call(v => v.OnCompleteFade()));

			// Only the practice grid is passed as _noViewTf; the stage grid reaches the view only
			// through _no2ViewTf.
			var modeCtl = Make.Add<ModeControl>(Make.Obj("Mode"), "_topUITf", (RectTransform)topUI.transform, "_modeUITf", (RectTransform)modeUI.transform,
				"_noViewTf", no1View.transform, "_mazeCtl", maze, "_playerCtl", playerCtl);

			// Last, so its Start runs after the panels have hidden themselves.
			var modeView = Make.Ui("ModeView", canvas.transform, 750, 1334);
			modeView.tag = "UI";
			view = Make.Add<ModeViewControl>(modeView, "_modeCtl", modeCtl, "_rootTf", (RectTransform)canvas.transform, "_uiViewTf", (RectTransform)uiView.transform,
				"_topViewTf", (RectTransform)topView.transform, "_stageViewTf", (RectTransform)stageView.transform,
				"_no1ViewTf", (RectTransform)no1View.transform, "_no2ViewTf", (RectTransform)no2View.transform,
				"_modeHeaderCtl", modeHeader, "_modeFooterCtl", modeFooter, "_infoFooterCtl", infoFooter, "_purchaseFooterCtl", purchaseFooter, "_noHeaderCtl", noHeader,
				"_stageViewCtl", stageViewCtl, "_noView1Ctl", no1View.GetComponent<ModeStageNoViewControl>(), "_noView2Ctl", no2View.GetComponent<ModeStageNoViewControl>(),
				"_coverGrp", cover.AddComponent<CanvasGroup>(), "_fadeViewCtl", fadeCtl,
				"_soundOnBtnGrp", soundOn, "_soundOffBtnGrp", soundOff, "_stageSubTxt", stageSubTxt, "_stageNoTxt", stageNoTxt,
				"_stageNoSubTxt", stageNoSubTxt, "_verTxt", verTxt, "_upgradeBtn", upgrade, "_restoreBtn", restore);
		}

		/// <summary>A star as the prefab holds it: a renderer and its StarControl.</summary>
		public static GameObject StarPrefab()
		{
			var star = Make.Obj("Star");
			star.AddComponent<Renderer>().sharedMaterial = new Material("Star");
			star.AddComponent<StarControl>();
			// MakePrefab takes the star out of the scene and out of this load. It never gets Awake
			// or Update and serves only as a template to clone.
			return Host.MakePrefab(star);
		}

		/// <summary>A button with the project's BtnControl (press animation, tap sound, shake when disabled).</summary>
		public static Button Btn(string name, Transform parent, UnityAction onClick)
		{
			var b = Make.Button(name, parent, onClick);
			b.gameObject.AddComponent<BtnControl>();
			return b;
		}

		static PopupControl Popup(Transform parent, string name, PopupPositionType position)
		{
			var go = Make.Ui(name, parent, 750, 150);
			// With a centred pivot: half the 1334 height is 667, and less half the 150 bar height
			// (75) that gives 592. A TOP bar's upper edge then meets the canvas top, and a BOTTOM
			// bar's lower edge meets the canvas bottom.
			go.transform.localPosition = new Vector3(0, position == PopupPositionType.TOP ? 592 : -592, 0);
			return Make.Add<PopupControl>(go, "_positionType", position);
		}

		static GameObject Grid(Transform parent, string name, string prefix, int count)
		{
			var grid = Make.Ui(name, parent, 750, 1334);
			grid.AddComponent<CanvasGroup>();
			// Numbers start at 1, so names and _noId run 1..count.
			for (int no = 1; no <= count; no++) {
				var btn = Make.Button(prefix + no, grid.transform).gameObject;
				btn.AddComponent<Animator>();
				// Four columns 160 apart, x from -240 to 240, and rows 160 apart going down from y
				// = 400. No 1 sits at (-240, 400), no 5 at (-240, 240) and no 20 at (240, -240).
				btn.transform.localPosition = new Vector3(-240 + (no - 1) % 4 * 160, 400 - (no - 1) / 4 * 160, 0);
				var clear = Make.Ui(prefix + no + "Clear", btn.transform);
				clear.AddComponent<Animator>();
				Make.Add<ModeStageNoBtnControl>(btn, "_noId", no, "_noTxt", Make.Text(prefix + no + "Text", btn.transform),
					"_clearImg", clear.AddComponent<Image>(), "_lockImg", Make.Ui(prefix + no + "Lock", btn.transform).AddComponent<Image>(),
					"_bgImg", btn.GetComponent<Image>(), "_clearAnim", clear.GetComponent<Animator>());
			}
			grid.AddComponent<ModeStageNoViewControl>();
			return grid;
		}
	}
}
