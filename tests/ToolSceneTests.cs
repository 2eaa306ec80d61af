// The tool scenes: IconScene poses its player and writes its icon; AnimScene's six buttons, its eye and its follower.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ToolSceneTests : GameTest
	{
		[Fact]
		public void IconSceneWritesAPngOfTheScreensSizeAfterOneSecond()
		{
			// A data folder inside the test's own, so the icon (written beside it) lands in the test's folder.
			GameHost.Start(RuntimePlatform.LinuxPlayer, Path.Combine(Data, "data"), "IconScene");
			string file = Path.Combine(Data, "icon_base.png");
			Run("wait 0.9");
			Assert.False(File.Exists(file));
			Run("wait 0.2");
			var png = File.ReadAllBytes(file);
			int Int(int at) { return (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3]; }
			Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
			Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
			Assert.Equal(750, Int(16));
			Assert.Equal(1334, Int(20));
			// The player in the picture stands posed in Idle.
			Assert.Equal("Idle", Find("Player").GetComponent<Animator>().State);
		}

		[Fact]
		public void EachOfTheSixButtonsSetsItsTriggerOnBothAnimators()
		{
			string[] names = { "Walk", "Idle", "Run", "Bored", "BackFlip", "Fall" };
			Start("AnimScene");
			var anims = new[] { Find("Anim").GetComponent<Animator>(), Find("Anim2").GetComponent<Animator>() };
			for (int i = 0; i < 6; i++) {
				// The button's middle: GUI rect (20, 20 + 100i, 300, 100), y from the top.
				Click(170, 1334 - (70 + 100 * i));
				foreach (var a in anims) Assert.Equal(names.Take(i + 1), a.Triggers);
			}
			// Left of, right of, above and below the column of buttons.
			foreach (var (x, y) in new[] { (10, 1264), (330, 1264), (170, 1320), (170, 700) }) Click(x, y);
			foreach (var a in anims) Assert.Equal(names, a.Triggers);
		}

		[Fact]
		public void TheEyeTurnsWithin30DegreesAndTheFollowerKeepsTargetPlusOffset()
		{
			Start("AnimScene");
			Transform eye = Find("Eye").transform, target = Find("Target").transform, follower = Find("Follower").transform;
			var angles = new System.Collections.Generic.List<float>();
			var places = new System.Collections.Generic.List<Vector3>();
			for (int i = 0; i < 50; i++) {
				Run("wait 0.1");
				angles.Add(Mathf.DeltaAngle(0, eye.localEulerAngles.y));
				places.Add(target.position);
				Assert.True(Vector3.Distance(target.position + new Vector3(0, 0.5f, -1), follower.position) < 1e-4f);
			}
			Assert.All(angles, a => Assert.InRange(a, -30.001f, 30.001f));
			Assert.True(angles.Max() - angles.Min() > 5, "the eye turns");
			Assert.True(Vector3.Distance(places.First(), places[20]) > 1, "the target moves");
		}

		void Click(int x, int y)
		{
			Run("press " + x + " " + y, "wait 0.1", "release", "wait 0.1");
		}
	}
}
