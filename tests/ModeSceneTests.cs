// ModeScene's features through the built scene and a player's typed lines, then the rules they
// rest on: the receipt check, and coming back from a game onto the level grid or the stage list.
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using Xunit;
using Played = EazyTools.SoundManager.SoundManager;

namespace Tests
{
	/// <summary>
	/// Each test drives the built mode scene with typed host lines such as wait, tap and drag, then
	/// checks the scene's objects, the played sound list, the host log and the save file. The base
	/// class gives every test its own data folder and resets the game when the test ends.
	/// </summary>
	public class ModeSceneTests : GameTest
	{
		/// <summary>
		/// Fails with the object's name when Find returns null, so a renamed scene object is
		/// reported by name rather than as a null reference in a later call.
		/// </summary>
		static T Get<T>(string name) where T : Component
		{
			var go = Find(name);
			Assert.True(go != null, name + " is not in the scene");
			return go.GetComponent<T>();
		}

		static string TextOf(string name) { return Get<Text>(name).text; }
		static float Alpha(string name) { return Get<CanvasGroup>(name).alpha; }
		/// <summary>
		/// The cast assumes a RectTransform. UIView's x tells which screen is shown, as the tests
		/// assert: 0 for the title, -750 for the stage list and -1500 for a stage's level grid.
		/// </summary>
		static float X(string name) { return ((RectTransform)Find(name).transform).anchoredPosition.x; }
		static Animator Anim(string name) { return Get<Animator>(name); }
		/// <summary>
		/// Counts beeps over the whole run, so callers take the count before a tap and expect it to
		/// be one higher afterwards.
		/// </summary>
		static int Beeps() { return Played.Played.Count(p => p == "sound se_beep"); }
		static bool BgmPlaying() { return Singleton<SoundManager>.Instance.IsPlayBgm(Constants.BgmType.Game); }

		/// <summary>What the save file holds now, read by a DataManager of its own.</summary>
		static DataManager Saved() { return (DataManager)Activator.CreateInstance(typeof(DataManager), true); }

		/// <summary>A save of a player who played before, with the given levels cleared (stage, number pairs).</summary>
		void SaveOfAPlayer(params int[] cleared)
		{
			// Sets up the shared DataManager in memory before Start: the play flag, then each
			// stage and number pair cleared in turn. ReleaseStage runs after every clear, so locks
			// open in the order a player would meet them. For example, {0,1,0,2} clears practice 1
			// and then practice 2. A trailing odd value is ignored, because the loop needs i+1
			// below the length.
			var dm = DataManager.Instance;
			dm.Game.IsPlay = true;
			for (int i = 0; i + 1 < cleared.Length; i += 2) {
				dm.GetStageNoData(cleared[i], cleared[i + 1]).Clear();
				dm.ReleaseStage(true);
			}
			// Written to the data folder, so a DataManager built fresh by Saved() or by the
			// program sees the same clears.
			dm.Save();
		}

		/// <summary>Starts the program on the stage list of a player who played before.</summary>
		void StartOnStageList(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, params int[] cleared)
		{
			SaveOfAPlayer(cleared);
			// After the title's fade, a tap on Title by a returning player slides the view to the
			// stage list. The 0.5 s wait lets the slide finish.
			Start(platform: platform);
			Run("wait 1", "tap Title", "wait 0.5");
		}

		/// <summary>Asserts that a button shakes (moves, then returns) with a beep, after it was tapped.</summary>
		void AssertShakesWithABeep(string name, float x0, int beepsBefore)
		{
			// The beep is counted right at the tap. The button must be off its start at 0.12 s and
			// back to within three decimals 0.3 s later.
			Assert.Equal(beepsBefore + 1, Beeps());
			Run("wait 0.12");
			Assert.NotEqual(x0, X(name));
			Run("wait 0.3");
			Assert.Equal(x0, X(name), 3);
		}

		// ---- one test a feature ----

		[Fact]
		public void Title_FadesInWithVersionZoomsTheCameraAndStartsTheBgmAfterHalfASecond()
		{
			Start();
			var camera = Get<Camera>("Main Camera");

			// State right after Start: the version text, a black fade, the top UI shown, the mode
			// UI hidden and the view on the title.
			Assert.Equal("ver1.0.1", TextOf("Version"));
			Assert.Equal(Color.black, Get<Image>("Fade").color);
			Assert.Equal(1f, Alpha("TopUI"));
			Assert.Equal(0f, Alpha("ModeUI"));
			Assert.Equal(0f, X("UIView"));
			// At 0.4 s the BGM has not begun and the camera is still zooming from above 5 toward
			// 5. By 0.6 s the BGM loop has started.
			Run("wait 0.4");
			Assert.DoesNotContain("music bgm_game (loop)", Played.Played);
			Assert.InRange(camera.orthographicSize, 5.01f, 6.99f);
			Run("wait 0.2");
			Assert.Contains("music bgm_game (loop)", Played.Played);
			Assert.True(BgmPlaying());
			// By 1.1 s the fade is gone and both text animations are complete. After a long wait
			// the camera rests at exactly size 5.
			Run("wait 0.5");
			Assert.Equal(0f, Alpha("Fade"));
			Assert.Equal(1f, Get<TypefaceAnimator>("TitleText").progress);
			Assert.Equal(1f, Get<TypefaceAnimator>("TapText").progress);
			Run("wait 20");
			Assert.Equal(5f, camera.orthographicSize, 3);
		}

		[Fact]
		public void Start_FirstPlayGoesToPracticeOneAndLaterPlaysSlideToTheStageList()
		{
			Start();
			// On a first play the tap saves IsPlay at once and picks practice 1, which is stage 0,
			// number 1. The scene is still ModeScene 0.3 s later and becomes GameScene only by 0.6
			// s.
			Run("wait 1.1", "tap Title", "wait 0.3");
			Assert.True(Saved().Game.IsPlay);
			Assert.Equal(0, DataManager.Instance.Game.StageId);
			Assert.Equal(1, DataManager.Instance.Game.NoId);
			Assert.Equal("ModeScene", Host.ActiveScene);
			Run("wait 0.3");
			Assert.Equal("GameScene", Host.ActiveScene);

			// A later play: the saved flag leads to the stage list instead.
			Start();
			// Starting again in the same data folder reads the IsPlay just saved. The tap now
			// slides to the stage list, with nothing cleared (0%) and the header at y 592.
			Run("wait 1", "tap Title", "wait 0.5");
			Assert.Equal("ModeScene", Host.ActiveScene);
			Assert.Equal(-750f, X("UIView"), 3);
			Assert.Equal("0%", TextOf("StageRate"));
			Assert.Equal(592f, ((RectTransform)Find("ModeHeader").transform).anchoredPosition.y, 3);
		}

		[Fact]
		public void StageList_ShowsEachStagesStateOpensAReleasedOneAndShakesALockedOne()
		{
			// Clears all three practice levels, which releases stage 1 but not stage 2. Three of
			// 43 is about 6.98%, and the rate shows 7%, so it is not truncated.
			StartOnStageList(cleared: new[] { 0, 1, 0, 2, 0, 3 });

			// 3 of the 43 numbers are cleared.
			Assert.Equal("7%", TextOf("StageRate"));
			// Practice has every level cleared, so it shows 100% and its clear mark's animator
			// ends on On. Stage 1 is released at 0%, and stage 2 stays locked.
			Assert.Equal("Practice", TextOf("Stage0Name"));
			Assert.Equal("100%", TextOf("Stage0Score"));
			Assert.Equal("On", Anim("Stage0Clear").Triggers.Last());
			Assert.Equal("Stage 1", TextOf("Stage1Name"));
			Assert.Equal("0%", TextOf("Stage1Score"));
			Assert.Equal("Release", Anim("Stage1").Triggers.Last());
			Assert.Equal("Off", Anim("Stage1Clear").Triggers.Last());
			Assert.Equal("Lock", Anim("Stage2").Triggers.Last());

			// A drag on a button scrolls the list and selects nothing.
			float y0 = ((RectTransform)Find("StageContent").transform).anchoredPosition.y;
			// The drag moves the content by exactly -200 in y and the view stays on the list, so a
			// drag that starts on a button is not taken as a tap.
			Run("drag Stage1 0 -200");
			Assert.Equal(y0 - 200f, ((RectTransform)Find("StageContent").transform).anchoredPosition.y, 3);
			Assert.Equal(-750f, X("UIView"), 3);

			// A locked stage shakes with a beep and opens nothing.
			Run("tap Stage2");
			// Stage2 rests at x 0, and no beep has played earlier in this test.
			AssertShakesWithABeep("Stage2", 0f, 0);
			Assert.Equal(-750f, X("UIView"), 3);

			// A released stage opens its level grid.
			Run("tap Stage1", "wait 0.4");
			Assert.Equal(1, DataManager.Instance.Game.StageId);
			Assert.Equal(-1500f, X("UIView"), 3);
			Assert.Equal("Stage 1", TextOf("StageName"));

			// A stage's pending clear fades in on the next showing of the list, and not again.
			DataManager.Instance.GetStageData(0).IsClearAnim = true;
			// IsClearAnim is set by hand to stand for an earlier clear. The list is then shown
			// twice, and exactly one OnFadein proves the flag is used up on the first showing.
			Run("tap NoBack", "wait 1", "tap Stage1", "wait 0.4", "tap NoBack", "wait 1");
			Assert.Equal(1, Anim("Stage0Clear").Triggers.Count(t => t == "OnFadein"));
		}

		[Fact]
		public void LevelGrid_ShowsTheStagesLevelsFadesAReleasedOneIntoItsGameAndShakesALockedOne()
		{
			// All of practice plus stage 1's first level are cleared. Stage 1 therefore shows
			// level 1 cleared, level 2 released and level 3 locked.
			StartOnStageList(cleared: new[] { 0, 1, 0, 2, 0, 3, 1, 1 });
			Run("tap Stage0", "wait 0.4");
			// Practice uses No1View and the other stages use No2View, so the two alphas tell which
			// layout is shown.
			Assert.Equal(1f, Alpha("No1View"));
			Assert.Equal(0f, Alpha("No2View"));
			Assert.Equal("Practice", TextOf("StageName"));
			Assert.Equal("100%", TextOf("StageNoRate"));
			Assert.Equal("On", Anim("PracticeNo3Clear").Triggers.Last());
			Run("tap NoBack", "wait 0.4");
			Assert.Equal(-750f, X("UIView"), 3);

			Run("tap Stage1", "wait 0.4");

			Assert.Equal(0f, Alpha("No1View"));
			Assert.Equal(1f, Alpha("No2View"));
			Assert.Equal("Stage 1", TextOf("StageName"));
			Assert.Equal("5%", TextOf("StageNoRate"));
			Assert.Equal("1", TextOf("StageNo1Text"));
			Assert.Equal("On", Anim("StageNo1Clear").Triggers.Last());
			Assert.Equal("Release", Anim("StageNo2").Triggers.Last());
			Assert.Equal("Off", Anim("StageNo2Clear").Triggers.Last());
			Assert.Equal("Lock", Anim("StageNo3").Triggers.Last());

			// The locked cell's resting x is read first, because grid cells sit at different
			// positions, unlike Stage2 at 0.
			float x0 = X("StageNo3");
			Run("tap StageNo3");
			AssertShakesWithABeep("StageNo3", x0, 0);
			Assert.Equal("ModeScene", Host.ActiveScene);

			// A released level sets NoId at once. The scene stays ModeScene at 0.3 s and switches
			// to GameScene only by 0.6 s.
			Run("tap StageNo2", "wait 0.3");
			Assert.Equal(2, DataManager.Instance.Game.NoId);
			Assert.Equal("ModeScene", Host.ActiveScene);
			Run("wait 0.3");
			Assert.Equal("GameScene", Host.ActiveScene);
			Assert.Equal(1, DataManager.Instance.Game.StageId);
		}

		[Fact]
		public void Sound_TurnsOffAndOnSavedStopsAndRestartsTheBgmAndSwapsTheButtonsLater()
		{
			// No clears are passed, so only the play flag is set and the BGM is already running on
			// the list.
			StartOnStageList();
			Assert.True(BgmPlaying());

			// Tapping SoundOn saves IsSound as false and stops the BGM immediately. The buttons
			// swap later: SoundOn is still visible at 0.1 s and hidden at 0.2 s, when SoundOff
			// takes the taps.
			Run("tap SoundOn");
			Assert.False(Saved().Game.IsSound);
			Assert.False(BgmPlaying());
			Run("wait 0.1");
			Assert.Equal(1f, Alpha("SoundOn"));
			Run("wait 0.1");
			Assert.Equal(0f, Alpha("SoundOn"));
			Assert.Equal(1f, Alpha("SoundOff"));
			Assert.True(Get<CanvasGroup>("SoundOff").blocksRaycasts);
			// Nothing plays while sound is off.
			int played = Played.Played.Count;
			// The played list's length is taken before the navigation taps; an unchanged length
			// afterward shows that no sound was played.
			Run("tap Stage0", "wait 0.4", "tap NoBack", "wait 0.4");
			Assert.Equal(played, Played.Played.Count);

			// Turning sound back on saves the flag, restarts the BGM as the newest played entry,
			// and swaps the buttons back within 0.2 s.
			Run("tap SoundOff");
			Assert.True(Saved().Game.IsSound);
			Assert.True(BgmPlaying());
			Assert.Equal("music bgm_game (loop)", Played.Played.Last());
			Run("wait 0.2");
			Assert.Equal(1f, Alpha("SoundOn"));
			Assert.Equal(0f, Alpha("SoundOff"));
		}

		[Fact]
		public void Panels_InfoAndPurchaseFootersOpenAndCloseOverTheCover()
		{
			StartOnStageList();
			// One cover serves both panels. It blocks raycasts the moment a panel opens and stops
			// the moment it closes, while its alpha follows over 0.4 s.
			var cover = Get<CanvasGroup>("Cover");
			Assert.Equal(0f, cover.alpha);
			Assert.False(cover.blocksRaycasts);

			Run("tap Info");
			Assert.True(cover.blocksRaycasts);
			Run("wait 0.4");
			Assert.Equal(1f, cover.alpha);
			// The info footer rises to y -592, the spot the mode footer leaves by dropping below
			// -667 and takes again once the panel closes.
			Assert.Equal(-592f, ((RectTransform)Find("InfoFooter").transform).anchoredPosition.y, 3);
			Assert.True(((RectTransform)Find("ModeFooter").transform).anchoredPosition.y < -667f);
			Run("tap InfoClose");
			Assert.False(cover.blocksRaycasts);
			Run("wait 0.4");
			Assert.Equal(0f, cover.alpha);
			Assert.Equal(0f, Alpha("InfoFooter"));
			Assert.Equal(-592f, ((RectTransform)Find("ModeFooter").transform).anchoredPosition.y, 3);

			// The purchase panel follows the same cover timing as the info panel.
			Run("tap Purchase");
			Assert.True(cover.blocksRaycasts);
			Run("wait 0.4");
			Assert.Equal(1f, cover.alpha);
			Assert.Equal(-592f, ((RectTransform)Find("PurchaseFooter").transform).anchoredPosition.y, 3);
			Run("tap PurchaseClose");
			Assert.False(cover.blocksRaycasts);
			Run("wait 0.4");
			Assert.Equal(0f, cover.alpha);
			Assert.Equal(0f, Alpha("PurchaseFooter"));
		}

		[Fact]
		public void Links_OpenTheDesktopUrlsAndTheIosOnesOnIos()
		{
			StartOnStageList();
			// On Linux both links open their desktop URLs, checked through the Application lines
			// in the host log.
			Run("tap Info", "wait 0.4", "tap Developer", "tap Company");
			Assert.True(Logged("[Application] OpenURL market://search?q=pub:exampledeveloper"));
			Assert.True(Logged("[Application] OpenURL https://www.studio.example/"));

			StartOnStageList(RuntimePlatform.IPhonePlayer);
			Run("tap Info", "wait 0.4");
			foreach (var link in new[] { "Developer", "Company" }) {
				int taps = Host.Log.Count;
				Run("tap " + link);
				// One tap sound and one haptic for each tap.
				Assert.Single(Host.Log.Skip(taps), l => l.Contains("se_tap"));
				Assert.Single(Host.Log.Skip(taps), l => l.Contains("[Haptics]"));
			}
			Assert.True(Logged("[Application] OpenURL itms-apps://itunes.com/apps/exampledeveloper"));
			Assert.False(Logged("market://"));
			Assert.True(Logged("[Application] OpenURL https://www.studio.example/"));
		}

		[Fact]
		public void Upgrade_AnUnpaidPurchaseNamesTheReasonAndRestoreShowsItsMessage()
		{
			StartOnStageList(RuntimePlatform.IPhonePlayer);
			// The iPhone purchase is declined. By 1.1 s the popup names the reason, nothing is
			// granted in memory or on disk, and the button can still be tapped.
			Run("tap Purchase", "wait 0.4", "tap Upgrade", "wait 1.1");

			Assert.Contains("The upgrade failed.\n(PaymentDeclined)", NativePopups.Newest);
			Assert.False(DataManager.Instance.Game.IsUpgrade);
			Assert.False(Saved().Game.IsUpgrade);
			Assert.True(Get<Button>("Upgrade").interactable);

			// The failure popup is answered first, so Newest then holds the restore message.
			Run("answer OK", "tap Restore", "wait 1.1");
			Assert.Contains("Your purchases have been restored.", NativePopups.Newest);
		}

		// ---- the rules these features rest on ----

		[Fact]
		public void ReceiptCheck_GrantsTheUpgradeOnlyWhenTheValidatorAccepts()
		{
			// OnPurchaseComplete is called directly with a product carrying a small JSON receipt.
			// While the validator rejects it, nothing is granted and interstitials stay enabled.
			StartOnStageList(RuntimePlatform.IPhonePlayer);
			var view = Get<ModeViewControl>("ModeView");
			var product = new Product(new ProductDefinition(Constants.IAP_UPGRADE, "com.example.cubicMaze.upgrade"), true, "{\"productID\":\"upgrade\",\"transactionID\":\"t1\"}");

			view.OnPurchaseComplete(product);
			Assert.Contains("The receipt could not be verified.", NativePopups.Newest);
			Assert.False(DataManager.Instance.Game.IsUpgrade);
			Assert.False(Saved().Game.IsUpgrade);
			Assert.True(AdsManager.Instance.Inters.Enable);
			Assert.True(Get<Button>("Upgrade").interactable);

			Run("answer OK");
			// With the validator accepting, the same product grants the upgrade: it is saved, both
			// ad kinds are disabled and the button is greyed.
			CrossPlatformValidator.AcceptForTest = true;
			view.OnPurchaseComplete(product);
			Assert.Contains("Upgrade complete. Ads are now off.", NativePopups.Newest);
			Assert.True(Saved().Game.IsUpgrade);
			Assert.False(AdsManager.Instance.Inters.Enable);
			Assert.False(AdsManager.Instance.Video.Enable);
			Assert.False(Get<Button>("Upgrade").interactable);

			// Once upgraded, a further completion shows nothing.
			Run("answer OK");
			// A third completion on an upgraded game opens no popup at all.
			view.OnPurchaseComplete(product);
			Assert.Equal(0, NativePopups.OpenCount);
		}

		[Fact]
		public void ComingBackFromAGame_OpensOnTheLevelGridAndFadesInTheNewClearAndRelease()
		{
			StartOnStageList(cleared: new[] { 0, 1, 0, 2, 0, 3 });
			// A game of stage 1's first level ends as GameControl ends it, then ModeScene loads again.
			var dm = DataManager.Instance;
			// Sets the state a finished game of stage 1, level 1 would leave: the played ids, the
			// clear and the release that follows. ModeScene is then reloaded directly, without
			// going through GameScene.
			dm.Game.StageId = 1;
			dm.Game.NoId = 1;
			dm.GetStageNoData(1, 1).Clear();
			dm.ReleaseStage(true);
			Host.LoadScene("ModeScene");
			Run("wait 0.1");

			// At 0.1 s the view is already on stage 1's grid, with level 1's mark still Off and
			// level 2 still Lock. Within a further second both fade in with their sounds, and
			// level 2's IsReleaseAnim is cleared once it has been shown.
			Assert.Equal(-1500f, X("UIView"), 3);
			Assert.Equal(1f, Alpha("No2View"));
			Assert.Equal("Stage 1", TextOf("StageName"));
			Assert.Equal("5%", TextOf("StageNoRate"));
			Assert.Equal("Off", Anim("StageNo1Clear").Triggers.Last());
			Assert.Equal("Lock", Anim("StageNo2").Triggers.Last());
			Run("wait 1");
			Assert.Equal("OnFadein", Anim("StageNo1Clear").Triggers.Last());
			Assert.Equal("ReleaseFadein", Anim("StageNo2").Triggers.Last());
			Assert.Contains("sound se_tutorialclear", Played.Played);
			Assert.Contains("sound se_release", Played.Played);
			Assert.False(dm.GetStageNoData(1, 2).IsReleaseAnim);
		}

		[Fact]
		public void ComingBackAfterAStageIsReleased_OpensOnTheStageListAndFadesTheStageIn()
		{
			// Practice 1 and 2 are cleared. Clearing 3 here releases stage 1, and
			// ModeShowType.Stage opens the list instead of the grid.
			StartOnStageList(cleared: new[] { 0, 1, 0, 2 });
			// Practice 3's result releases stage 1, and GameUIControl's Next returns on the stage list.
			var dm = DataManager.Instance;
			dm.GetStageNoData(0, 3).Clear();
			dm.ReleaseStage(true);
			dm.Game.ModeShowType = ModeShowType.Stage;
			Host.LoadScene("ModeScene");
			Run("wait 0.1");

			// At 0.1 s stage 1's IsReleaseAnim is already false while its animator still shows
			// Lock. By 1.5 s it has faded in with the release sound, and the list has scrolled to
			// y 160.
			Assert.Equal(-750f, X("UIView"), 3);
			Assert.Equal("Lock", Anim("Stage1").Triggers.Last());
			Assert.False(dm.GetStageData(1).IsReleaseAnim);
			Run("wait 1.5");
			Assert.Equal("ReleaseFadein", Anim("Stage1").Triggers.Last());
			Assert.Contains("sound se_release", Played.Played);
			Assert.Equal(160f, ((RectTransform)Find("StageContent").transform).anchoredPosition.y, 3);
		}
	}
}
