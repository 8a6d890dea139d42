// "Trailer": the runner on a few tiles through the trailer's cinematic (three beat cameras, the text screen), fixed
// cameras, a fire door opening before him, and a jump in slow motion before the run ends.
using UnityEngine;

public static partial class Scenes
{
	static void BuildTrailer()
	{
		BuildManagers(false);
		BuildUI();
		GameObject camera = BuildSideScrollingCamera();
		for (int i = 0; i < 10; i++) Tile(Make("Trailer Tile " + (i + 1)), 20).transform.position = new Vector3(0, 0, 20 * i);
		GameObject run = Make("Trailer Run");
		RunRegion(run, 195).targetCamera = camera;
		run.transform.position = new Vector3(0, 0, 87.5f);
		BuildRunner(new Vector3(0, 0.5f, 0));

		// the cinematic starts where the runner starts
		Trailer1CinematicOnEnterRegion cinematic = Region("Trailer 1 Cinematic Region", 0, 6).AddComponent<Trailer1CinematicOnEnterRegion>();
		cinematic.beat1Camera = ShotCamera("Beat 1 Camera", new Vector3(3, 1, 10), new Vector3(0, 180, 0));
		cinematic.beat2Camera = ShotCamera("Beat 2 Camera", new Vector3(-6, 2, 24), new Vector3(10, 90, 0));
		cinematic.beat3Camera = ShotCamera("Beat 3 Camera", new Vector3(8, 4, 45), new Vector3(20, -90, 0));
		foreach (GameObject beat in new[] { cinematic.beat1Camera, cinematic.beat2Camera, cinematic.beat3Camera })
		{
			beat.GetComponent<FixedCamera>().moveToOrientationTime = 2f;
			beat.SetActive(false);
		}
		GameObject screen = FireDoor(Make("Trailer Text Screen"));
		screen.GetComponent<FireDoorAI>().startOpen = false;
		cinematic.textScreenAIComp = screen.GetComponent<FireDoorAI>();
		cinematic.labelTyperComp = Label("Trailer Text Label", screen.transform.FindChild("Mesh").gameObject).gameObject.AddComponent<UILabelTyper>();
		screen.transform.position = new Vector3(-2, 0, 60);

		FixedShot("Fixed Camera Region 1", 41, ShotCamera("Fixed Camera 1", new Vector3(6, 2, 50), new Vector3(0, -120, 0)));
		FixedShot("Fixed Camera Region 2", 65, ShotCamera("Fixed Camera 2", new Vector3(-6, 3, 70), new Vector3(15, 120, 0)));

		// a fire door opens as the runner comes near and closes behind him
		GameObject doorRegion = Region("Fire Door Region", 90, 20);
		BroadcastToRegionOnEnterAndExitRegion broadcast = doorRegion.AddComponent<BroadcastToRegionOnEnterAndExitRegion>();
		broadcast.messageOnEnter = "OpenDoor";
		broadcast.enterMessageDelay = 0.5f;
		broadcast.messageOnExit = "CloseDoor";
		broadcast.exitMessageDelay = 1f;
		GameObject door = FireDoor(Marker("Trailer Fire Door", doorRegion, new Vector3(0, 0, 100)));
		door.GetComponent<FireDoorAI>().startOpen = false;

		// the last shot: slow motion, and the runner jumps
		TimescaleOnEnterRegion slow = Region("Slow Motion Region", 165, 2).AddComponent<TimescaleOnEnterRegion>();
		slow.timeScaleOnEnter = 0.25f;
		slow.timeToTimeScale = 1f;
		Region("Jump Region", 168, 1).AddComponent<SendMessageOnEnterAndExitRegion>().messageOnEnter = "TriggerJump";
	}

	// a trigger across the run, centred at z
	static GameObject Region(string name, float z, float length)
	{
		GameObject region = Make(name);
		Box(region, new Vector3(0, 5, z), new Vector3(4, 12, length), true);
		return region;
	}

	// a camera that moves from the last camera's pose to its own when it becomes the main camera
	static GameObject ShotCamera(string name, Vector3 position, Vector3 eulers)
	{
		GameObject camera = Make(name);
		camera.AddComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("NGUI"));
		camera.AddComponent<FixedCamera>();
		camera.transform.position = position;
		camera.transform.eulerAngles = eulers;
		return camera;
	}

	static void FixedShot(string name, float z, GameObject camera)
	{
		FixedCameraRegion region = Region(name, z, 2).AddComponent<FixedCameraRegion>();
		region.targetCamera = camera;
		region.disableTargetCameraOnLoad = true;
	}
}
