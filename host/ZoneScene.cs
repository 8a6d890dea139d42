// The zone scenes (ZoneListManager's table) and "Tutorial Zone": the runner on generated Wang tiles, the side-scrolling camera, the firehouse at the end.
using UnityEngine;
using Border = WangManager.LeftRightBorderTypes;

public static partial class Scenes
{
	const float StepHeight = 0.075f;

	static void BuildZone(bool tutorial)
	{
		BuildManagers(false);
		BuildUI();
		GameObject firehouse = FirehouseTile("Firehouse", false, tutorial);
		RunRegion(firehouse, 40);
		GameObject entrance = Make("Firehouse Entrance Region", firehouse);
		Box(entrance, new Vector3(0, 2, -19), new Vector3(4, 4, 2), true);
		entrance.AddComponent<SendMessageOnEnterAndExitRegion>().messageOnEnter = "EnteringFirehouse";
		entrance.AddComponent<MissionGoalOnEnterRegion>().goalType = MissionManager.GoalType.BeatLevel;
		BuildFirehousePools(FirstTile(), RunTile("Hallway", Border.BottomOpen, Border.BottomOpen, 0),
			RunTile("Stairs Up", Border.BottomOpen, Border.TopOpen, 1), RunTile("Stairs Down", Border.TopOpen, Border.BottomOpen, -1),
			firehouse, ChoiceHallwayTile());

		BuildWangManager(BuildSideScrollingCamera(), "First Tile", "Firehouse", "Hallway", "Stairs Up", "Stairs Down");
	}

	// the camera stands beside the runner's path, looking across it, and follows him
	static GameObject BuildSideScrollingCamera()
	{
		GameObject camera = BuildMainCamera(new Vector3(12, 2, 0));
		camera.transform.rotation = Quaternion.LookRotation(Vector3.left);
		SideScrollingCamera follow = camera.AddComponent<SideScrollingCamera>();
		follow.minMoveSpeedDistance = 0.1f;
		follow.maxMoveSpeedDistance = 4f;
		follow.minMoveSpeed = 2f;
		follow.maxMoveSpeed = 40f;
		follow.minTurnSpeedAngle = 1f;
		follow.maxTurnSpeedAngle = 45f;
		follow.minTurnSpeed = 10f;
		follow.maxTurnSpeed = 180f;
		return camera;
	}

	// the region the runner runs along (+z) and the camera's region for it, up to well above a jump
	static SideScrollingCameraRegion RunRegion(GameObject tile, float length)
	{
		GameObject region = Make("Run Region", tile);
		Box(region, new Vector3(0, 5, 0), new Vector3(4, 12, length), true);
		region.AddComponent<SideScrollingRunnerRegion>();
		SideScrollingCameraRegion camera = region.AddComponent<SideScrollingCameraRegion>();
		camera.relativeCameraOffset = new Vector3(12, 1.5f, 0);
		camera.relativeCameraEulers = new Vector3(5, 0, 0);
		return camera;
	}

	// a tile of 20 whose floor climbs (1) or drops (-1) a few steps in its middle: a TopOpen border is the upper floor
	static GameObject RunTile(string name, Border left, Border right, int stairs)
	{
		GameObject tile = Prefab(name);
		WangTile wang = Tile(tile, 20);
		wang.leftBorder = left;
		wang.rightBorder = right;
		wang.offsetToTopSurface = 4 * StepHeight;
		for (int k = 1; k <= 4 && stairs != 0; k++)
		{
			float from = stairs > 0 ? k - 1 : -10, to = stairs > 0 ? 10 : 1 - k;
			Box(Make("Step " + k, tile), new Vector3(0, k * StepHeight / 2, (from + to) / 2), new Vector3(10, k * StepHeight, to - from));
		}
		RunRegion(tile, 20);
		return tile;
	}

	// where the run starts: the firehouse's fire door closing behind the runner, and the hazard level on a sign
	static GameObject FirstTile()
	{
		GameObject tile = Prefab("First Tile");
		Tile(tile, 20);
		RunRegion(tile, 20);
		RandomSpawner door = DoorSpawner("Fire Door Spawner", tile, new Vector3(0, 0, -4));
		FirstTileFirehouseAI sign = Make("Hazard Sign", tile).AddComponent<FirstTileFirehouseAI>();
		sign.fireDoor = door;
		sign.hazardLabel = Label("Hazard Label", sign.gameObject);
		return tile;
	}
}
