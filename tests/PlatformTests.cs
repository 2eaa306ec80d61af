// The mobile features (back key, hint, interstitial, platforms, the rate dialog and share)
// through the built scenes and a player's typed lines, then the rules they rest on: the AdMob and
// Fyber video states, reached through the controllers that AdsManager.Init started.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Played = EazyTools.SoundManager.SoundManager;

namespace Tests
{
	/// <summary>
	/// Tests of the platform-dependent parts through ModeScene and GameScene. Several tests set
	/// static settings such as GoogleMobileAd.HasFill, LoadSeconds or FyberPlugin.Fyber.HasFill
	/// before the lines that should meet them.
	/// </summary>
	public class PlatformTests : GameTest
	{
		/// <summary>
		/// Expected whenever a rewarded video cannot be had, whether its load failed or it did not
		/// arrive within 15 s.
		/// </summary>
		const string Stock = "No video is available right now.";
		const string Bgm = "music bgm_game (loop)";

		static T Get<T>(string name) where T : Component
		{
			var go = Find(name);
			Assert.True(go != null, name + " is not in the scene");
			return go.GetComponent<T>();
		}

		/// <summary>
		/// Looked up again on each read, so these follow the objects of whichever scene is loaded
		/// now.
		/// </summary>
		static GameStatus Status { get { return Get<GameControl>("GameControl").Status; } }
		static GameMazeControl Maze { get { return Get<GameMazeControl>("Maze"); } }
		static float AdsAlpha { get { return Get<CanvasGroup>("AdsView").alpha; } }
		static int Count(string line) { return Host.Log.Count(l => l == line); }
		/// <summary>
		/// Counts every start of the game BGM loop, so resuming after a video shows up as exactly
		/// one more.
		/// </summary>
		static int Bgms() { return Played.Played.Count(p => p == Bgm); }
		static DataManager Saved() { return (DataManager)Activator.CreateInstance(typeof(DataManager), true); }

		/// <summary>A first play on the platform: the title leads into practice 1.</summary>
		void StartLevel(RuntimePlatform platform)
		{
			// With no save, the title tap leads into practice 1, and 2 s is enough for GameScene
			// to reach Play.
			Start("ModeScene", platform);
			Run("wait 1", "tap Title", "wait 2");
			Assert.Equal(GameStatus.Play, Status);
		}

		/// <summary>A scene change from the game: pause, then restart the level.</summary>
		void PauseRestart(float wait) { Run("tap Pause", "wait 0.5", "tap PauseRestart", "wait " + wait); }

		/// <summary>What a video controller tells its listeners, in order.</summary>
		static List<string> Observe(VideoAdsController video)
		{
			// Subscribes to all five events and records them as short strings in arrival order.
			// The failed entry drops its argument, while success and ready include theirs.
			var said = new List<string>();
			video.OnShow += () => said.Add("show");
			video.OnClosed += () => said.Add("closed");
			video.OnSuccess += n => said.Add("success " + n);
			video.OnRequestFailed += n => said.Add("failed");
			video.OnUpdateIsReady += r => said.Add("ready " + r);
			return said;
		}

		// ---- one test a feature ----

		[Fact]
		public void BackKey_OpensTheExitDialogOnBothScenes_NoStaysAndYesQuits()
		{
			// On Android the exit dialog is not open 0.1 s after the key but is up by 0.3 s.
			// Answering NO closes it without quitting.
			Start("ModeScene", RuntimePlatform.Android);
			Run("wait 1", "key Escape", "wait 0.1");
			Assert.Equal(0, NativePopups.OpenCount);
			Run("wait 0.2");
			Assert.Contains("\"Quit the game?\"", NativePopups.Newest);
			Run("answer NO", "wait 0.5");
			Assert.False(Host.QuitRequested);
			Assert.Equal(0, NativePopups.OpenCount);

			// The same key in GameScene opens the same dialog, and answering YES requests a quit.
			Run("tap Title", "wait 2", "key Escape", "wait 0.3");
			Assert.Equal("GameScene", Host.ActiveScene);
			Assert.Contains("\"Quit the game?\"", NativePopups.Newest);
			Run("answer YES");
			Assert.True(Host.QuitRequested);
		}

		[Theory]
		[InlineData(RuntimePlatform.Android, "[AdMob] rewarded video started")]
		[InlineData(RuntimePlatform.IPhonePlayer, "[Fyber] REWARDED_VIDEO started")]
		public void Hint_NoDoesNothing_YesPlaysTheVideoRevealsTheNextHintAndResumesWithTheBgm(RuntimePlatform platform, string started)
		{
			// The steps are the same on both platforms; only the log line of the video network
			// differs.
			StartLevel(platform);
			// The hint's renderers are captured up front, to check that they are hidden while the
			// video plays and shown once it ends.
			var parts = Find("Hint0").GetComponentsInChildren<Renderer>();
			Run("tap Hint");
			Assert.Contains("\"Watch a video to see a hint?\"", NativePopups.Newest);
			// Declining leaves play, the hint count and the ads untouched, even 3 s later.
			Run("answer NO", "wait 3");
			Assert.Equal(GameStatus.Play, Status);
			Assert.Equal(0, NativePopups.OpenCount);
			Assert.False(Logged(started));
			Assert.Equal(0, Maze.HintCnt);

			// Accepting sets AdsReady and shows the ads view within 0.3 s. By 2.3 s the video has
			// started, the game BGM has stopped and the hint is still hidden.
			Run("tap Hint", "answer YES", "wait 0.3");
			Assert.Equal(GameStatus.AdsReady, Status);
			Assert.Equal(1f, AdsAlpha);
			Run("wait 2");
			Assert.True(Logged(started));
			Assert.False(Singleton<SoundManager>.Instance.IsPlayBgm(Constants.BgmType.Game));
			Assert.All(parts, r => Assert.False(r.enabled));
			int bgms = Bgms();

			// After the video, one hint is revealed with 32 stars, the BGM restarts exactly once,
			// and play resumes with the ads view hidden and the button usable.
			Run("wait 3.5");
			Assert.Equal(1, Maze.HintCnt);
			Assert.All(parts, r => Assert.True(r.enabled));
			Assert.Equal(32, Find("Hint0").GetComponentsInChildren<StarControl>().Length);
			Assert.Equal(bgms + 1, Bgms());
			Assert.Equal(GameStatus.Play, Status);
			Assert.Equal(0f, AdsAlpha);
			Assert.True(Get<Button>("Hint").interactable);
		}

		[Theory]
		[InlineData(RuntimePlatform.Android)]
		[InlineData(RuntimePlatform.IPhonePlayer)]
		public void Hint_OneVideoRevealsOneHintAlsoAfterComingBackThroughTheMenus(RuntimePlatform platform)
		{
			// ModeScene starts the ads again (AdsManager.Init) each time it loads.
			StartLevel(platform);
			// This goes through the pause menu to ModeScene and back into practice 1. A single
			// accepted video must still reveal exactly one hint, not one per ads setup.
			Run("tap Pause", "wait 0.5", "tap PauseMode", "wait 2", "tap PracticeNo1", "wait 2");
			Run("tap Hint", "answer YES", "wait 6");
			Assert.Equal(GameStatus.Play, Status);
			Assert.Equal(1, Maze.HintCnt);
			Assert.True(Get<Button>("Hint").interactable);
		}

		[Fact]
		public void Hint_AFailedVideoShowsTheStockMessageAndPlayGoesOn()
		{
			StartLevel(RuntimePlatform.Android);
			// With no fill, the accepted video fails. The stock message is up by 0.8 s with the
			// ads view hidden, and after OK a long wait brings no late popup or hint.
			GoogleMobileAd.HasFill = false;
			Run("tap Hint", "wait 0.5", "answer YES", "wait 0.8");
			Assert.Contains(Stock, NativePopups.Newest);
			Assert.Equal(0f, AdsAlpha);

			Run("answer OK", "wait 20");
			Assert.Equal(0, NativePopups.OpenCount);
			Assert.Equal(0, Maze.HintCnt);
			Assert.Equal(GameStatus.Play, Status);
		}

		[Fact]
		public void Hint_AVideoThatDoesNotComeWithin15sShowsTheStockMessageAndPlayResumes()
		{
			StartLevel(RuntimePlatform.Android);
			// A 30 s load outlasts the 15 s limit. At 14.8 s the status is still AdsReady with no
			// popup, and by 15.3 s the stock message is shown and play has resumed.
			GoogleMobileAd.LoadSeconds = 30;
			Run("tap Hint", "answer YES", "wait 14.8");
			Assert.Equal(GameStatus.AdsReady, Status);
			Assert.Equal(0, NativePopups.OpenCount);
			Run("wait 0.5");
			Assert.Contains(Stock, NativePopups.Newest);
			Assert.Equal(GameStatus.Play, Status);
			Assert.Equal(0f, AdsAlpha);

			// The load that comes late plays nothing: the reserved show was cancelled.
			Run("answer OK", "wait 20");
			// The late load is still logged, but nothing is shown and no hint is granted.
			Assert.True(Logged("[AdMob] rewarded video loaded"));
			Assert.False(Logged("[AdMob] rewarded video showing"));
			Assert.Equal(0, Maze.HintCnt);
		}

		[Fact]
		public void Hint_AfterAnUpgradeShowsAtOnceAndGreysWhenNoHintIsLeft()
		{
			Start("ModeScene", RuntimePlatform.Android);
			// ReleaseUpgrade before the title tap makes hints free: the first tap reveals one
			// without any popup.
			DataManager.Instance.Game.ReleaseUpgrade();
			Run("wait 1", "tap Title", "wait 2", "tap Hint");
			Assert.Equal(0, NativePopups.OpenCount);
			Assert.Equal(1, Maze.HintCnt);
			Assert.True(Get<Button>("Hint").interactable);

			// With two hints revealed, none is left. The button is disabled, its label takes the
			// button's disabled colour, and no rewarded load was ever started.
			Run("wait 0.5", "tap Hint");
			Assert.Equal(2, Maze.HintCnt);
			var hint = Get<Button>("Hint");
			Assert.False(hint.interactable);
			Assert.Equal(hint.colors.disabledColor, Get<Text>("HintLabel").color);
			Assert.False(Logged("[AdMob] rewarded video loading"));
		}

		[Fact]
		public void Interstitial_EveryFourthSceneChangeWaitsForItToClose_NoneAfterARewardedVideo()
		{
			// The first entry plus three restarts make four GameScene loads in the log.
			StartLevel(RuntimePlatform.Android);
			PauseRestart(1.5f);
			PauseRestart(1.5f);
			PauseRestart(1.5f);
			Assert.Equal(4, Count("[Scene] load GameScene"));

			// A rewarded video in this scene: its change (the 4th) shows none and goes at the fade's end.
			Run("tap Hint", "answer YES", "wait 6");
			// After the rewarded video, this fifth load comes within 1 s and shows no
			// interstitial.
			Assert.Equal(1, Maze.HintCnt);
			PauseRestart(1f);
			Assert.Equal(5, Count("[Scene] load GameScene"));
			Assert.False(Logged("[AdMob] interstitial showing"));

			// The next change is the 4th counted one: ads view, interstitial, then the scene.
			PauseRestart(0.3f);
			// At 0.3 s into the next change the ads view is up and the interstitial opens by 1.2
			// s. The load is still held at 2.7 s and only happens after the close.
			Assert.Equal(1f, AdsAlpha);
			Run("wait 0.9");
			Assert.True(Logged("[AdMob] interstitial opened"));
			Run("wait 1.5");
			Assert.Equal(5, Count("[Scene] load GameScene"));
			Run("wait 1");
			// Log positions give the order: the last GameScene load must come after the
			// interstitial closed.
			int closed = Host.Log.IndexOf("[AdMob] interstitial closed");
			Assert.True(closed > 0);
			Assert.Equal(6, Count("[Scene] load GameScene"));
			Assert.True(Host.Log.LastIndexOf("[Scene] load GameScene") > closed);
			Assert.Equal("GameScene", Host.ActiveScene);
		}

		[Fact]
		public void Interstitial_AFailedLoadHoldsNoSceneChange_AndTheNextDueChangeShowsANewOne()
		{
			Start("ModeScene", RuntimePlatform.Android);
			// No fill while the first interstitial loads, then fill is restored, so nothing is
			// cached when the fourth change comes due.
			GoogleMobileAd.HasFill = false;
			Run("wait 1", "tap Title", "wait 2");
			GoogleMobileAd.HasFill = true;
			PauseRestart(1.5f);
			PauseRestart(1.5f);
			PauseRestart(1.5f);
			// The 4th change finds no interstitial: it asks for a new one and changes all the same.
			PauseRestart(2f);
			// The due change loads the scene anyway and logs a second interstitial load, with
			// nothing shown.
			Assert.Equal(5, Count("[Scene] load GameScene"));
			Assert.Equal(2, Count("[AdMob] interstitial loading"));
			Assert.False(Logged("[AdMob] interstitial showing"));

			// Still due, the next change shows the new one and waits for it.
			PauseRestart(3.5f);
			// The following change shows the new interstitial and loads after its close, and the
			// saved counter is 0 afterward.
			Assert.True(Logged("[AdMob] interstitial closed"));
			Assert.Equal(6, Count("[Scene] load GameScene"));
			Assert.Equal(0, DataManager.Instance.Ads.IntersCnt);
		}

		[Fact]
		public void Platforms_AdsManagerAndOSManagerPickTheirPartsByPlatform()
		{
			// Each tuple holds a platform, the expected interstitial, video and analytics
			// controller types, and the OSManager class name. One test starts the program once per
			// tuple.
			var cases = new[] {
				(RuntimePlatform.IPhonePlayer, typeof(AdmobIntersAdsController), typeof(FyberVideoAdsController), typeof(GoogleAnalyticsController), "IosOSManager"),
				(RuntimePlatform.Android, typeof(AdmobIntersAdsController), typeof(AdmobVideoAdsController), typeof(GoogleAnalyticsController), "AndroidOSManager"),
				(RuntimePlatform.LinuxPlayer, typeof(PcIntersAdsController), typeof(PcVideoAdsController), typeof(AnalyticsController), "OSManager"),
			};
			foreach (var (platform, inters, video, analytics, os) in cases) {
				Start("ModeScene", platform);
				var ads = AdsManager.Instance;
				Assert.IsType(inters, ads.Inters);
				Assert.IsType(video, ads.Video);
				Assert.IsType(analytics, ads.Analytics);
				Assert.Equal(os, OSManager.Instance.GetType().Name);
			}
		}

		[Fact]
		public void Rate_ClearingLevel10OffersThePopupOnce_AndShareOnAndroidAddsTheStoreLink()
		{
			// Before the start, all three practice levels and stage 1's levels 1 to 9 are cleared
			// and saved, which releases level 10.
			var dm = DataManager.Instance;
			dm.Game.IsPlay = true;
			foreach (var (stage, count) in new[] { (0, 3), (1, 9) }) {
				for (int no = 1; no <= count; no++) {
					dm.GetStageNoData(stage, no).Clear();
					dm.ReleaseStage(true);
				}
			}
			dm.Save();
			Start("ModeScene", RuntimePlatform.Android);
			Run("wait 1", "tap Title", "wait 0.5", "tap Stage1", "wait 0.4", "tap StageNo10", "wait 2");
			Assert.Equal("1-10", Get<Text>("StageText").text);

			// Reaching this level's goal brings up the Android rate popup. RATED opens the store
			// page and saves IsRated.
			Run("enter GoalSensor", "wait 1");
			Assert.Contains("Android rate popup", NativePopups.Newest);
			Run("answer RATED");
			Assert.True(Logged("[Application] OpenURL market://details?id=PLAY_STORE_PACKAGE_ID"));
			Assert.True(Saved().Game.IsRated);

			// The share text names the level and, on Android, adds the store link.
			Run("wait 1", "tap Share", "wait 1.1");
			Assert.True(Logged("[Share] text: I cleared 1-10! [Android] https://store-link.example/android"));

			// A restart and a second clear of the same level reach Result with no popup, because
			// the rating was already saved.
			Run("tap Restart", "wait 2", "enter GoalSensor", "wait 1");
			Assert.Equal(GameStatus.Result, Status);
			Assert.Equal(0, NativePopups.OpenCount);
		}

		// ---- the rules these features rest on ----

		[Fact]
		public void AdmobVideo_AFailedLoadReturnsToInit_AndAShowBeforeTheLoadIsReplayedWhenItArrives()
		{
			// Drives the Android video controller directly, outside any scene flow.
			Start("ModeScene", RuntimePlatform.Android);
			var video = AdsManager.Instance.Video;
			var said = Observe(video);
			// With no fill, a second PreCache during the first load starts no new one. Listeners
			// hear ready False and then failed.
			GoogleMobileAd.HasFill = false;
			video.PreCache();
			video.PreCache();
			Run("wait 1.1");
			Assert.Equal(1, Count("[AdMob] rewarded video loading"));
			Assert.Equal(new[] { "ready False", "failed" }, said);

			// Back in Init, a Show starts a new load and waits for it.
			GoogleMobileAd.HasFill = true;
			// Show returns false with no video ready and starts a new load. When it arrives the
			// show follows, and 3 s later success with 1 comes, then closed.
			Assert.False(video.Show());
			Assert.Equal(2, Count("[AdMob] rewarded video loading"));
			Run("wait 1.1");
			Assert.Equal(new[] { "ready False", "failed", "ready False", "show", "ready False" }, said);
			Run("wait 3");
			Assert.Equal(new[] { "success 1", "closed" }, said.Skip(5));
		}

		[Fact]
		public void FyberVideo_AFailedLoadReturnsToInit_AShowIsReplayed_AndAFinishedViewWaitsForTheCurrency()
		{
			// The same on iPhone's Fyber video, where a failed load reports only ready False and
			// no failed event.
			Start("ModeScene", RuntimePlatform.IPhonePlayer);
			var video = AdsManager.Instance.Video;
			var said = Observe(video);
			FyberPlugin.Fyber.HasFill = false;
			video.PreCache();
			Run("wait 1.1");
			Assert.Equal(new[] { "ready False" }, said);

			FyberPlugin.Fyber.HasFill = true;
			Assert.False(video.Show());
			Assert.Equal(2, Count("[Fyber] rewarded video requested"));
			Run("wait 1.1");
			// Unlike AdMob, Fyber reports closed before success.
			Assert.Equal(new[] { "ready False", "ready False", "show", "ready False" }, said);
			Run("wait 3");
			Assert.Equal(new[] { "closed", "success 1" }, said.Skip(4));

			// Until the currency callback, a PreCache is only reserved; then it is replayed.
			video.PreCache();
			Assert.Equal(2, Count("[Fyber] rewarded video requested"));
			Run("wait 0.5");
			Assert.True(Logged("[Fyber] virtual currency: +1 coins"));
			Assert.Equal(3, Count("[Fyber] rewarded video requested"));
			Run("wait 1.1");
			Assert.True(video.IsReady());
			Assert.Equal("ready True", said.Last());
		}
	}
}
