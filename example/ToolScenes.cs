// The two tool scenes, built with the fewest objects that their scripts reach. IconScene: a camera
// and IconControl, which writes icon_base.png beside the data folder after 1 s, of the Player that
// IconPlayerControl poses in Idle. AnimScene: RandomAnim's
// six on-screen buttons (clicked with press X Y, then release) over two animators, Anim and Anim2;
// Head's EyeRotationScript turns Eye; Follower's SyncControl keeps it on Target plus its offset.
using UnityEngine;

namespace Example
{
	public static class ToolScenes
	{
		public static void BuildIcon(string sceneName)
		{
			var camera = Make.Obj("Icon Camera", null, "MainCamera");
			camera.transform.position = new Vector3(0, 0, -10);
			Make.Add<IconControl>(Make.Obj("Icon"), "_targetCamera", Make.Add<Camera>(camera), "_material", new Material("Icon"));
			var player = Make.Obj("Player");
			player.AddComponent<Animator>();
			player.AddComponent<IconPlayerControl>();
		}

		public static void BuildAnim(string sceneName)
		{
			var anim = Make.Obj("Anim").AddComponent<Animator>();
			var anim2 = Make.Obj("Anim2").AddComponent<Animator>();
			Make.Add<RandomAnim>(Make.Obj("RandomAnim"), "anim", anim, "anim2", anim2);

			var head = Make.Obj("Head");
			var eye = Make.Obj("Eye", head.transform);
			eye.transform.localPosition = new Vector3(0, 0.5f, 0.3f);
			Make.Add<EyeRotationScript>(head, "eye", eye);

			// The target walks a loop, as the animated model it stands for would; the follower keeps to it.
			var target = Make.Obj("Target");
			var start = new Vector3(0, 1, 0);
			target.transform.position = start;
			iTween.MoveTo(target, iTween.Hash("path", new[] { start, start + new Vector3(2, 0, 0), start + new Vector3(2, 0, 2), start },
				"time", 4f, "easetype", "linear", "looptype", "loop"));
			Make.Add<SyncControl>(Make.Obj("Follower"), "_targetTf", target.transform, "_offsetPos", new Vector3(0, 0.5f, -1));
		}
	}
}
