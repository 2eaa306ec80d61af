// A level (LevelSSSNNN), loaded beside GameScene by GameControl: one builder for every level, with the
// fewest objects that the scripts reach: a 5 x 5 x 5 maze tagged Maze, a Respawn above its top, and
// its parts (each under the maze, where MazePartControl registers it): stairs from the top face to the
// back one with their walls and two sensors, two hints, a bridge and a goal. Names the player touches
// (enter/exit): StairsSensor1, StairsSensor2, Hint0Sensor, Hint1Sensor, GoalSensor.
using UnityEngine;

namespace Example
{
	public static class LevelScene
	{
		public static void Build(string sceneName)
		{
			var maze = Make.Obj("Maze", null, "Maze");
			Make.Add<GameMazeControl>(maze, "_sharedMaterial", new Material("Maze"), "_bounds", new Bounds(Vector3.zero, new Vector3(5, 5, 5)));
			Make.Obj("Respawn", maze.transform, "Respawn").transform.localPosition = new Vector3(0, 3, 0);

			// The stairs at the top face's far edge; the player reads their MeshCollider's bounds.
			var stairs = Make.Obj("Stairs", maze.transform);
			stairs.transform.localPosition = new Vector3(0, 2.5f, 2);
			stairs.AddComponent<MeshCollider>();
			var rightWall = Make.Obj("StairsRightWall", stairs.transform);
			rightWall.transform.localPosition = new Vector3(0.5f, 0, 0);
			var leftWall = Make.Obj("StairsLeftWall", stairs.transform);
			leftWall.transform.localPosition = new Vector3(-0.5f, 0, 0);
			var sensor1 = Sensor("StairsSensor1", stairs, new Vector3(0, 0, -0.5f));
			sensor1.AddComponent<Renderer>();
			var sensor2 = Sensor("StairsSensor2", stairs, new Vector3(0, 0, 0.5f));
			sensor2.AddComponent<Renderer>();
			Make.Add<StairsControl>(stairs, "_surface", MazeSurface.Top, "_direction", ControlDirection.Forward,
				"_rightWallObj", rightWall, "_leftWallObj", leftWall, "_sensor1Obj", sensor1, "_sensor2Obj", sensor2);

			// Two hints, shown in order by the hint button, each with its mark, light and sensor.
			var starPrefab = ModeScene.StarPrefab();
			for (int i = 0; i < 2; i++) {
				var hint = Make.Obj("Hint" + i, maze.transform);
				hint.transform.localPosition = new Vector3(-1 + i, 2.5f, -1 + i);
				hint.AddComponent<Renderer>();
				Marks(hint, "Hint" + i);
				Sensor("Hint" + i + "Sensor", hint, Vector3.zero);
				Make.Add<HintPartControl>(hint, "_idx", i, "_starPrefab", starPrefab);
			}

			var bridge = Make.Obj("Bridge", maze.transform);
			bridge.transform.localPosition = new Vector3(-2, 2.5f, 0);
			var top = Make.Obj("BridgeTopSensor", bridge.transform);
			top.AddComponent<BoxCollider>().isTrigger = true;
			var bottom = Make.Obj("BridgeBottomSensor", bridge.transform);
			bottom.AddComponent<BoxCollider>().isTrigger = true;
			Make.Add<BridgePartControl>(bridge, "_topSensorCtl", Make.Add<PlayerSensorSenderControl>(top), "_bottomSensorCtl", Make.Add<PlayerSensorSenderControl>(bottom));

			// The goal, its mark and light shown from the start; GamePlayerControl knows its sensor by name.
			var goal = Make.Obj("Goal", maze.transform);
			goal.transform.localPosition = new Vector3(2, 2.5f, -2);
			Marks(goal, "Goal");
			Make.Obj("GoalSensor", goal.transform).AddComponent<BoxCollider>().isTrigger = true;
			goal.AddComponent<GoalPartControl>();
		}

		/// <summary>A trigger that stands for its part: the player's contact reaches the part through PartSensorControl.</summary>
		static GameObject Sensor(string name, GameObject part, Vector3 at)
		{
			var sensor = Make.Obj(name, part.transform);
			sensor.transform.localPosition = at;
			sensor.AddComponent<BoxCollider>().isTrigger = true;
			Make.Add<PartSensorControl>(sensor, "_targetObj", part);
			return sensor;
		}

		/// <summary>A hint mark and a light ring under a part, each with its renderer.</summary>
		static void Marks(GameObject part, string prefix)
		{
			var mark = Make.Obj(prefix + "Mark", part.transform);
			mark.AddComponent<Renderer>();
			mark.AddComponent<HintMarkPartControl>();
			var light = Make.Obj(prefix + "Light", part.transform);
			light.AddComponent<Renderer>();
			light.AddComponent<LightPartControl>();
		}
	}
}
