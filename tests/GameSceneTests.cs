// GameScene's features on the desktop through a player's typed lines, then the
// rules they rest on: the interstitial and hint counts, the stage's turns, the stairs, the tutorial's order.
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Played = EazyTools.SoundManager.SoundManager;

namespace Tests
{
	/// <summary>
	/// Each test drives the program through Run's typed lines (press, press2, release, tap, enter,
	/// exit, wait) and reads objects back by name, so a renamed scene object breaks these lookups.
	/// </summary>
	public class GameSceneTests : GameTest
	{
		static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
		static float Alpha(string name) { return Get<CanvasGroup>(name).alpha; }
		/// <summary>
		/// LastOrDefault gives the trigger the Animator was given most recently, or null if none
		/// was set, so a test sees which animation was last asked for rather than every one.
		/// </summary>
		static string Last(string name) { return Get<Animator>(name).Triggers.LastOrDefault(); }
		static Vector3 Pos(string name) { return Find(name).transform.position; }
		/// <summary>
		/// Counting matching log lines, not just finding one, lets a test tell an event sent once
		/// from one sent twice, as the goal test does with the clear event.
		/// </summary>
		static int Count(string text) { return Host.Log.Count(l => l.Contains(text)); }
		static GameStatus Status() { return Get<GameControl>("GameControl").Status; }
		static GameStageControl Stage() { return Get<GameStageControl>("Stage"); }
		static TutorialType Tutorial() { return Get<TutorialControl>("Tutorial").Type; }
		/// <summary>
		/// Sound effects are listed as "sound " plus the name; music appears as "music ..."
		/// instead, so this finds only effects.
		/// </summary>
		static bool Sounded(string name) { return Played.Played.Contains("sound " + name); }
		/// <summary>
		/// Directions match when they lie within half a degree, so eased rotations compare equal
		/// despite float error.
		/// </summary>
		static bool Near(Vector3 a, Vector3 b) { return Vector3.Angle(a, b) < 0.5f; }
		static float ViewX() { return ((RectTransform)Find("UIView").transform).anchoredPosition.x; }

		/// <summary>A first play: the title leads straight into practice 1.</summary>
		void StartPracticeOne() { Start(); Run("wait 1", "tap Title", "wait 2"); }

		/// <summary>Starts the program, then a level as the level grid would, these levels (stage, number) cleared.</summary>
		void StartLevel(int stageId, int noId, params int[] cleared)
		{
			Start();
			var dm = DataManager.Instance;
			// Cleared levels come as (stage, number) pairs read two at a time; a trailing odd
			// value is ignored. StartLevel(0, 3, 0, 1, 0, 2) clears 0-1 and 0-2.
			for (int i = 0; i + 1 < cleared.Length; i += 2) dm.GetStageNoData(cleared[i], cleared[i + 1]).Clear();
			// Clearing alone opens nothing; ReleaseStage(true) then opens the numbers and stages
			// after them, as at a level's result.
			dm.ReleaseStage(true);
			dm.Game.IsPlay = true;
			dm.Game.StageId = stageId;
			dm.Game.NoId = noId;
			Host.LoadScene("GameScene");
			Run("wait 1");
		}

		// ---- one test a feature ----

		[Fact]
		public void LevelStart_CountsFadesInSizesTheCameraDropsThePlayerAndPlays()
		{
			Start();
			Run("wait 1", "tap Title");
			// Steps of 0.02 s, at most 60 of them, stop as soon as GameScene is active, so the
			// next check sees the level before its play is counted.
			for (int i = 0; i < 60 && Host.ActiveScene != "GameScene"; i++) Run("wait 0.02");
			Assert.True(Logged("[Scene] load Level000001 (additive)"));
			var no = DataManager.Instance.GetStageNoData(0, 1);
			Assert.Equal(0, no.PlayCount);

			// One more short step is the level's first frame, which counts the play: 0 before, 1
			// after.
			Run("wait 0.02");
			Assert.Equal(1, no.PlayCount);
			Assert.Equal(DataManager.Instance.GetStageData(0).GetFadeColor(), Get<Image>("Fade").color);
			Assert.True(Alpha("Fade") > 0.9f);
			Assert.Equal(Pos("Respawn"), Pos("Player"));
			Assert.Equal("IsFall", Last("PlayerModel"));
			Assert.Equal("Practice 1", Get<Text>("StageText").text);
			Assert.True(Logged("SendView (GameView)"));
			Run("wait 0.1");
			Assert.Equal(GameStatus.Play, Status());
			Run("wait 0.5");
			Assert.Equal(0f, Alpha("Fade"));
			Assert.Equal("IsIdle", Last("PlayerModel"));
			Run("wait 2");
			// The camera's size is checked only after the two extra seconds, once it has settled
			// at 7.
			Assert.Equal(7f, Get<Camera>("MainCamera").orthographicSize, 3);

			// A sky with no bottom band (bias 0) still places each star it adds.
			var sky = Make.Obj("Sky");
			// The sky is inactive while Make.Add sets its fields, so its start-up runs with them
			// in place once SetActive(true) wakes it.
			sky.SetActive(false);
			Make.Add<GameStarsControl>(sky, "_starPrefab", ModeScene.StarPrefab(), "_maxCount", 5, "_bottomBiasRate", 0f);
			sky.SetActive(true);
			Run("wait 0.2");
			var stars = sky.GetComponentsInChildren<StarControl>();
			Assert.Equal(5, stars.Length);
			// Each of the five stars must lie more than 1 unit from (0, 20, 0), so none is left at
			// that point.
			Assert.All(stars, s => Assert.True(Vector3.Distance(new Vector3(0, 20, 0), s.transform.position) > 1f));
		}

		[Fact]
		public void Move_WalksFastOrSlowByTheDistanceStopsOnReleaseAndIgnoresTheEdges()
		{
			StartPracticeOne();
			var model = Get<Animator>("PlayerModel");
			Vector3 p0 = Pos("Player");
			Run("press 375 600", "wait 0.2");
			Assert.False(Sounded("se_tutorialclear"));
			// The second press moves the held finger 100 px right without a release; that drag,
			// not the first touch, completes the single-tap step.
			Run("press 475 600", "wait 0.2");
			Assert.True(Sounded("se_tutorialclear"));
			Assert.Equal("Fadeout", Last("TutorialSingleTap"));
			Run("wait 0.3");
			Assert.Equal(3f, model.GetFloat("Speed"));
			// Right on the screen, turned by the camera's yaw (-45): as far along x as along z.
			Vector3 p1 = Pos("Player");
			Assert.True(p1.x - p0.x > 0.5f);
			Assert.Equal(p1.x - p0.x, p1.z - p0.z, 3);
			// The speed follows the drag's length from where the finger went down: 100 px (375 to
			// 475) walks at 3, 20 px (375 to 395) at 1.
			Run("press 395 600", "wait 0.1");
			Assert.Equal(1f, model.GetFloat("Speed"));

			Run("release", "wait 0.1");
			Assert.Equal(0f, model.GetFloat("Speed"));
			// Drags near the screen's top and bottom edges (y 1300 and 5) must not walk the player
			// at all.
			foreach (var y in new[] { "1300", "5" }) {
				Vector3 p = Pos("Player");
				Run("press 375 " + y, "wait 0.1", "press 475 " + y, "wait 0.3");
				Assert.Equal(0f, model.GetFloat("Speed"));
				// A walk to the right raises x and z alike, so x + z held to four places shows the
				// player moved nowhere; falling changes only y.
				Assert.Equal(p.x + p.z, Pos("Player").x + Pos("Player").z, 4);
				Run("release", "wait 0.1");
			}
		}

		[Fact]
		public void Camera_TwoFingersTurnItAroundTheSelectedMazeAndResetTurnsItBack()
		{
			StartPracticeOne();
			var camera = Find("MainCamera").transform;
			Vector3 f0 = camera.forward;
			var maze = Get<GameMazeControl>("Maze");

			// Two fingers dragged 100 px turn the camera and select the maze; releasing returns
			// the maze to Idle.
			Run("press2 375 600", "wait 0.1", "press2 475 600", "wait 0.1");
			Assert.False(Near(f0, camera.forward));
			Assert.Equal(GameMazeControl.MazeStatus.Selected, maze.Status);
			Assert.Equal(1f, Alpha("PlayFooter"));
			Assert.True(Host.Reachable(Find("CameraReset")));
			Run("release", "wait 0.1");
			Assert.Equal(GameMazeControl.MazeStatus.Idle, maze.Status);

			Run("tap CameraReset", "wait 0.5");
			Assert.True(Near(f0, camera.forward));
			Assert.Equal(0f, Alpha("PlayFooter"));

			// A level whose camera looks from yaw 45, turned more than 180 degrees past it: the reset
			// and the goal's swing both take the short way back.
			Start();
			DataManager.Instance.Game.IsPlay = true;
			Host.LoadScene("GameScene");
			camera = Find("MainCamera").transform;
			// The yaw is set before the first wait so the level starts from 45, and f0 is read
			// only after it has settled.
			camera.rotation = Quaternion.Euler(30, 45, 0);
			Run("wait 1");
			f0 = camera.forward;
			string[] turn = { "press2 75 600", "wait 0.1", "press2 675 600", "wait 0.1", "release", "wait 0.1" };
			// The turn runs twice, so four 600 px drags carry the yaw past 225, more than 180
			// degrees from 45.
			Run(turn.Concat(turn).ToArray());
			Assert.True(camera.eulerAngles.y > 225f);
			Run("tap CameraReset", "wait 1");
			Assert.True(Near(f0, camera.forward));
			Run(turn.Concat(turn).ToArray());
			Run("enter GoalSensor");
			float turned = 0f, yaw = camera.eulerAngles.y;
			for (int i = 0; i < 40; i++) {
				Run("wait 0.2");
				// Summing each step's shortest yaw change measures how far the camera swung; under
				// 180 with an end at 45 means it took the short way.
				turned += Mathf.Abs(Mathf.DeltaAngle(yaw, camera.eulerAngles.y));
				yaw = camera.eulerAngles.y;
			}
			Assert.Equal(45f, yaw, 1);
			Assert.True(turned < 180f, "turned " + turned);
		}

		[Fact]
		public void Stairs_BothSensorsTurnTheCubeToTheNextFaceAndCompleteTheStairsStep()
		{
			// Practice 2 with practice 1 already cleared, so the stairs step is the one to teach.
			StartLevel(0, 2, 0, 1);
			Run("enter StairsSensor1");
			// The first sensor alone moves the stairs' right wall to 0.75 but leaves the cube on
			// Top; the turn needs the second sensor as well.
			Assert.Equal(0.75f, Find("StairsRightWall").transform.localPosition.x, 4);
			Assert.Equal(MazeSurface.Top, Stage().GetSurface());
			Run("enter StairsSensor2");
			Assert.Equal(MazeSurface.Back, Stage().GetSurface());
			Assert.True(Sounded("se_rotation"));
			// Past the stairs' far end (z 1.5..2.5), onto the back face.
			Assert.Equal(3f, Pos("PlayerTarget").z, 3);
			Assert.Equal("Fadeout", Last("TutorialStairs"));
			Assert.True(Sounded("se_tutorialclear"));
			// The player heads there (no collider holds it up, so it mostly falls), and the back face comes up.
			float z0 = Pos("Player").z;
			Run("wait 1");
			Assert.True(Pos("Player").z > z0 + 0.3f);
			Assert.True(Near(Find("Stage").transform.rotation * Vector3.forward, Vector3.up));
		}

		[Fact]
		public void Goal_EndsTheLevelClearsSavesReleasesTheNextAndSendsTheFirstClearOnly()
		{
			StartPracticeOne();
			// Only during play: a touch while paused counts for nothing.
			Run("tap Pause", "wait 0.3", "enter GoalSensor", "exit GoalSensor", "tap Resume", "wait 0.5");
			Assert.Equal(GameStatus.Play, Status());

			Run("enter GoalSensor", "wait 0.1");
			Assert.Equal(GameStatus.Result, Status());
			Assert.True(Sounded("se_gameclear"));
			var dm = DataManager.Instance;
			Assert.Equal(1, dm.GetStageNoData(0, 1).ClearCount);
			Assert.True(dm.GetStageNoData(0, 2).IsRelease);
			// Exactly one clear event after the first clear; after the restart and a second clear
			// at 660 the count is still one while ClearCount reaches 2.
			Assert.Equal(1, Count("SendEvent (Stage, Clear, 00-01, 1)"));
			Run("wait 1");
			Assert.Equal("Practice 1", Get<Text>("ClearStageText").text);

			Run("tap Restart", "wait 2", "enter GoalSensor", "wait 0.1");
			Assert.Equal(2, dm.GetStageNoData(0, 1).ClearCount);
			Assert.Equal(1, Count("SendEvent (Stage, Clear, 00-01, 1)"));

			// A restart on the same data folder, as DataTests does, shows the clear count and the
			// release were saved at the goal.
			GameHost.Reset();
			Application.persistentDataPath = Data;
			var saved = DataManager.Instance;
			Assert.Equal(2, saved.GetStageNoData(0, 1).ClearCount);
			Assert.True(saved.GetStageNoData(0, 2).IsRelease);
		}

		[Fact]
		public void Pause_FreezesThePlayerAndTheTutorialBehindTheCoverAndResumeGoesOn()
		{
			StartPracticeOne();
			Run("tap Pause", "wait 0.3");
			Assert.Equal(1f, Alpha("Cover"));
			foreach (var name in new[] { "PlayerModel", "TutorialSingleTap", "BalloonSingleTap" }) Assert.Equal(0f, Get<Animator>(name).speed);
			// Gravity alone would move it.
			Vector3 p = Pos("Player");
			Run("wait 0.5");
			Assert.Equal(p, Pos("Player"));

			Run("tap Resume", "wait 0.3");
			Assert.Equal(0f, Alpha("Cover"));
			foreach (var name in new[] { "PlayerModel", "TutorialSingleTap", "BalloonSingleTap" }) Assert.Equal(1f, Get<Animator>(name).speed);
			Assert.NotEqual(p, Pos("Player"));
		}

		[Fact]
		public void Interstitial_EveryFourthSceneChangeShowsTheAdsViewAndTheAdThenChanges()
		{
			StartPracticeOne();
			for (int i = 1; i <= 4; i++) {
				Run("tap Pause", "wait 0.3", "tap PauseRestart", "wait 0.6");
				// Each restart loads GameScene, so loads run first plus i: 2, 3, 4. The fourth
				// restart shows AdsView instead, leaving the count at 4.
				Assert.Equal(i < 4 ? i + 1 : 4, Count("[Scene] load GameScene"));
				Assert.Equal(i < 4 ? 0f : 1f, Alpha("AdsView"));
				Assert.Equal(0, Count("OnIntersAdsShow ()"));
				Run("wait 0.5");
			}
			// After the fourth restart's extra 0.5 s the ad has shown and closed once; 0.4 s later
			// the fifth load happens and the count is back to 0.
			Assert.Equal(1, Count("OnIntersAdsShow ()"));
			Assert.Equal(1, Count("OnIntersAdsClose ()"));
			Run("wait 0.4");
			Assert.Equal(5, Count("[Scene] load GameScene"));
			Assert.Equal(0, DataManager.Instance.Ads.IntersCnt);
		}

		[Fact]
		public void AfterTheResult_NextRestartAndModeLeadOnAndPracticeEndsOnTheStageList()
		{
			StartPracticeOne();
			Run("enter GoalSensor", "wait 1", "tap Next", "wait 0.6");
			Assert.True(Logged("[Scene] load Level000002 (additive)"));
			Assert.Equal("Practice 2", Get<Text>("StageText").text);

			Run("wait 0.5", "enter GoalSensor", "wait 1", "tap Restart", "wait 0.6");
			Assert.Equal(2, DataManager.Instance.GetStageNoData(0, 2).PlayCount);
			Assert.Equal(2, Count("[Scene] load Level000002 (additive)"));

			Run("wait 0.5", "enter GoalSensor", "wait 1", "tap Mode", "wait 0.6");
			Assert.Equal("ModeScene", Host.ActiveScene);
			// The Mode button returns to the view at x -1500, while Next after the last practice
			// lands at -750 instead.
			Assert.Equal(-1500f, ViewX(), 3);

			// The last practice releases stage 1: Next goes back to the stage list.
			StartLevel(0, 3, 0, 1, 0, 2);
			Run("enter GoalSensor", "wait 1", "tap Next", "wait 0.6");
			Assert.Equal("ModeScene", Host.ActiveScene);
			Assert.Equal(-750f, ViewX(), 3);
		}

		[Fact]
		public void Tutorial_EachPracticeTeachesItsStepWithABalloonAndOtherLevelsNone()
		{
			StartPracticeOne();
			Assert.Equal(TutorialType.SingleTap, Tutorial());
			// Practice 1 opens with SingleTap, its balloon and arrow fading in; a press swaps the
			// arrow for the check.
			Assert.True(Last("BalloonSingleTap") == "Fadein" && Last("ArrowSingleTap") == "Fadein");
			Run("press 375 600", "wait 0.4");
			Assert.True(Last("ArrowSingleTap") == "Fadeout" && Last("CheckSingleTap") == "Fadein");
			Run("release", "wait 0.9");
			Assert.Equal("Fadeout", Last("BalloonSingleTap"));
			Run("wait 0.3");
			Assert.Equal(TutorialType.Goal, Tutorial());
			// With both alphas between 0 and 1, a difference of 1 means the goal step is fully
			// shown and SingleTap fully hidden.
			Assert.Equal(1f, Alpha("TutorialGoal") - Alpha("TutorialSingleTap"));
			Assert.Equal("Fadein", Last("ArrowGoal"));
			Run("enter GoalSensor", "wait 0.1");
			Assert.True(Last("TutorialGoal") == "Fadeout" && Last("CheckGoal") == "Fadein");

			var game = DataManager.Instance.Game;
			var parts = new[] { "SingleTap", "Goal", "Stairs", "DoubleTap" };
			// Each level shows only the part named like its tutorial type; stage 1 number 1 has
			// none, so every part stays at 0.
			foreach (var (stageId, noId, type) in new[] { (0, 2, TutorialType.Stairs), (0, 3, TutorialType.DoubleTap), (1, 1, TutorialType.None) }) {
				game.StageId = stageId;
				game.NoId = noId;
				Host.LoadScene("GameScene");
				Run("wait 0.2");
				Assert.Equal(type, Tutorial());
				foreach (var part in parts) Assert.Equal(part == type.ToString() ? 1f : 0f, Alpha("Tutorial" + part));
			}
		}

		[Fact]
		public void Share_TakesAScreenshotAndSharesTheMessageWithTheLevelsName()
		{
			StartPracticeOne();
			string shot = Path.Combine(Data, "screenshot.png");
			Run("enter GoalSensor", "wait 1", "tap Share");
			// The screenshot is written at the tap, but the share is sent only about a second
			// later, with the level's name in the message.
			Assert.True(File.Exists(shot));
			Assert.False(Logged("OSManager.ShowShare"));
			Run("wait 1.1");
			Assert.True(Logged("OSManager.ShowShare: I cleared Practice 1!"));
		}

		[Fact]
		public void Sound_AWholeLevelPlaysItsSoundsAndNothingWhileSoundIsOff()
		{
			void PlayALevel()
			{
				StartPracticeOne();
				Run("press 375 600", "wait 0.1", "press 475 600", "wait 0.5", "release",
					"enter StairsSensor1", "enter StairsSensor2", "wait 1.2", "enter GoalSensor", "wait 1");
				Assert.Equal(GameStatus.Result, Status());
			}
			PlayALevel();
			Assert.Contains("music bgm_game (loop)", Played.Played);
			Assert.True(Sounded("se_tap") && Sounded("se_tutorialclear") && Sounded("se_rotation") && Sounded("se_gameclear"));

			DataManager.Instance.Game.IsSound = false;
			// IsPlay back to false makes the second StartPracticeOne go from the title into
			// practice 1 again; Save keeps both flags for that start.
			DataManager.Instance.Game.IsPlay = false;
			DataManager.Instance.Save();
			PlayALevel();
			Assert.Empty(Played.Played);
		}

		// ---- the rules these features rest on ----

		[Fact]
		public void IntersCount_ShowsOnTheFourthStaysDueUntilClearedAndNeverAfterAnUpgrade()
		{
			var ads = new AdsData();
			// The first three changes return false and the fourth true: with || all three run only
			// because each gives false.
			Assert.False(ads.AddIntersCnt() || ads.AddIntersCnt() || ads.AddIntersCnt());
			Assert.True(ads.AddIntersCnt());
			// A show that failed leaves it due at the next change.
			Assert.True(ads.AddIntersCnt());
			ads.ClearIntersCnt();
			Assert.False(ads.AddIntersCnt());

			// After the upgrade no change is counted and none shows the ad.
			StartPracticeOne();
			DataManager.Instance.Game.ReleaseUpgrade();
			// Four restarts give five loads (the first plus four), none with an ad, and the count
			// never rises.
			for (int i = 0; i < 4; i++) Run("tap Pause", "wait 0.3", "tap PauseRestart", "wait 1.5");
			Assert.Equal(5, Count("[Scene] load GameScene"));
			Assert.Equal(0, Count("OnIntersAdsShow ()"));
			Assert.Equal(0, DataManager.Instance.Ads.IntersCnt);
		}

		[Fact]
		public void HintCount_AfterAnUpgradeEachTapShowsTheNextHintUntilNoneIsLeft()
		{
			StartLevel(1, 1);
			DataManager.Instance.Game.ReleaseUpgrade();
			var maze = Get<GameMazeControl>("Maze");
			var hint = Get<Button>("Hint");
			Run("tap Hint");
			Assert.Equal(1, maze.HintCnt);
			// The first tap shows Hint0 only and keeps the button usable; the second shows Hint1,
			// which leaves none, so the button locks.
			Assert.True(Get<Renderer>("Hint0").enabled && !Get<Renderer>("Hint1").enabled && hint.interactable);
			Assert.True(Sounded("se_hint1"));
			Run("wait 0.5", "tap Hint");
			Assert.Equal(2, maze.HintCnt);
			Assert.True(Get<Renderer>("Hint1").enabled && !hint.interactable && !maze.IsShowHint());

			// A hint already touched is passed over: one tap reaches the next untouched one.
			StartLevel(1, 1);
			DataManager.Instance.Game.ReleaseUpgrade();
			// Touching Hint0's sensor marks it touched, so one tap reserves up to the second hint
			// and shows Hint1.
			Run("enter Hint0Sensor", "exit Hint0Sensor", "tap Hint", "wait 0.6");
			Assert.Equal(2, Get<GameMazeControl>("Maze").ReservedHintCnt);
			Assert.True(Get<Renderer>("Hint1").enabled && !Get<Button>("Hint").interactable);

			// A level with a third hint: a tap while the reveal goes on reserves the third alone.
			StartLevel(1, 1);
			DataManager.Instance.Game.ReleaseUpgrade();
			// A third hint is built under Maze while inactive, so its index and prefab are set
			// before it starts.
			var third = Make.Obj("Hint2", Find("Maze").transform);
			third.SetActive(false);
			third.AddComponent<Renderer>();
			Make.Add<HintPartControl>(third, "_idx", 2, "_starPrefab", ModeScene.StarPrefab());
			third.SetActive(true);
			// The second tap comes 0.2 s into the first reveal and reserves the third alone; after
			// 1.2 s all three are shown.
			Run("wait 0.1", "enter Hint0Sensor", "exit Hint0Sensor", "tap Hint", "wait 0.2", "tap Hint");
			Assert.Equal(3, Get<GameMazeControl>("Maze").ReservedHintCnt);
			Run("wait 1.2");
			Assert.Equal(3, Get<GameMazeControl>("Maze").HintCnt);
			Assert.True(Get<Renderer>("Hint2").enabled && !Get<Button>("Hint").interactable);
		}

		[Fact]
		public void StageRotation_EachTurnBringsTheNamedFaceUpAndKeepsEveryListedFaceInPlace()
		{
			StartLevel(1, 1);
			var stage = Stage();
			var tf = Find("Stage").transform;
			var turns = new[] { ControlDirection.Forward, ControlDirection.Back, ControlDirection.Right, ControlDirection.Forward, ControlDirection.Left, ControlDirection.Left };
			for (int i = 0; i < turns.Length; i++) {
				MazeSurface next = stage.GetSurfaceByDirection(turns[i]);
				Assert.Equal(turns[i], stage.GetDirectionBySurface(next));
				stage.UpdateSurface(next);
				Run("wait 0.5");
				Assert.Equal(next, stage.GetSurface());
				// Forward then Back turns the cube back, so the second face is Top again.
				if (i == 1) Assert.Equal(MazeSurface.Top, next);
				// Each face the lists name lies where they say: up, right, far, near, left.
				var faces = new[] { (stage.GetSurface(), Vector3.up), (stage.GetRightSurface(), Vector3.right),
					(stage.GetForwardSurface(), Vector3.forward), (stage.GetBackSurface(), Vector3.back), (stage.GetLeftSurface(), Vector3.left) };
				foreach (var (face, dir) in faces) Assert.True(Near(tf.rotation * GameStageControl.GetVectorBySurface(face), dir), face + " not at " + dir);
			}
		}

		[Fact]
		public void Stairs_TurnTheCubeToTheirOtherFaceAndBackAndLeadTheWayTheyFaceOnEveryFace()
		{
			StartLevel(1, 1);
			// Both sensors in order turn the cube to Back; exiting them and entering in the
			// reverse order turns it back to Top, one rotation sound each.
			Run("enter StairsSensor1", "enter StairsSensor2", "wait 1.1", "exit StairsSensor1", "exit StairsSensor2");
			Assert.Equal(MazeSurface.Back, Stage().GetSurface());
			Assert.Equal(0.5f, Find("StairsRightWall").transform.localPosition.x, 4);
			Run("enter StairsSensor2", "enter StairsSensor1", "wait 1.1");
			Assert.Equal(MazeSurface.Top, Stage().GetSurface());
			Assert.Equal(2, Played.Played.Count(p => p == "sound se_rotation"));
			Assert.True(Near(Find("Stage").transform.rotation * Vector3.up, Vector3.up));

			// Stairs on each face, brought up as MazePartControl orients its parts (Back, Bottom, Front by turns
			// forward; Right; Left), lead the way they face, and back.
			var stairs = Get<StairsControl>("Stairs");
			var stage = Stage();
			ControlDirection F = ControlDirection.Forward, R = ControlDirection.Right, L = ControlDirection.Left;
			// Eight turns from Top bring each face up in turn, as MazePartControl orients its
			// parts.
			foreach (var turn in new[] { ControlDirection.None, F, F, F, F, R, L, L }) {
				if (turn != ControlDirection.None) stage.UpdateSurface(stage.GetSurfaceByDirection(turn));
				MazeSurface s = stage.GetSurface();
				// Every direction from Forward to Left in enum order is set on the stairs in turn;
				// each must lead to the face in that direction, and back from there to s.
				for (var d = F; d <= L; d++) {
					Make.Set(stairs, "_surface", s);
					Make.Set(stairs, "_direction", d);
					MazeSurface next = stairs.GetNextSurface(s);
					Assert.Equal(d, stage.GetDirectionBySurface(next));
					Assert.Equal(s, stairs.GetNextSurface(next));
				}
			}
		}

		[Fact]
		public void TutorialOrder_OtherStepsAndShortTapsCompleteNothing()
		{
			StartPracticeOne();
			// Turning the camera (DoubleTap) and two taps shorter than 0.3 s (together longer) do not complete SingleTap.
			Run("press2 375 600", "wait 0.4", "release", "wait 0.1", "press 375 600", "wait 0.2", "release", "wait 0.05",
				"press 375 600", "wait 0.15", "release", "wait 0.5");
			Assert.False(Sounded("se_tutorialclear"));
			Assert.Equal(TutorialType.SingleTap, Tutorial());
		}
	}
}
