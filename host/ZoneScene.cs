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
		// just before the main-room region, whose dive raises the hazard level: BeatLevel records the level beaten
		Box(entrance, new Vector3(0, 2, -21), new Vector3(4, 4, 2), true);
		entrance.AddComponent<SendMessageOnEnterAndExitRegion>().messageOnEnter = "EnteringFirehouse";
		entrance.AddComponent<MissionGoalOnEnterRegion>().goalType = MissionManager.GoalType.BeatLevel;
		BuildFirehousePools(FirstTile(), RunTile("Hallway", Border.BottomOpen, Border.BottomOpen, 0),
			RunTile("Stairs Up", Border.BottomOpen, Border.TopOpen, 1), RunTile("Stairs Down", Border.TopOpen, Border.BottomOpen, -1),
			KittyHallway(), BurningHallway(), firehouse, ChoiceHallwayTile());
		BuildZonePools();

		GameObject camera = BuildSideScrollingCamera();
		if (tutorial) BuildWangManager(camera, "First Tile", "Firehouse", "Hallway", "Stairs Up", "Stairs Down");
		else BuildWangManager(camera, "First Tile", "Firehouse", "Hallway", "Stairs Up", "Stairs Down", "Kitty Hallway", "Burning Hallway");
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
		camera.GetComponent<Camera>().fieldOfView = 40f;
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

	// a hallway of kitties: a line of them to run through, a powerup, idling kitties and furniture beside the path,
	// pictures along the wall
	static GameObject KittyHallway()
	{
		GameObject tile = RunTile("Kitty Hallway", Border.BottomOpen, Border.BottomOpen, 0);
		KittyLine(tile, new Vector3(0, 0, -2), 12, 4, 2, 5);
		LinearRandomObjectSpawner pictures = Marker("Picture Spawner", tile, new Vector3(-4.5f, 2, 0)).AddComponent<LinearRandomObjectSpawner>();
		pictures.spawnerLength = 16;
		pictures.spawnPoolName = "Fillers";
		for (int i = 0; i < LinearRandomSpawner.numDivSpawns; i++) pictures.divSpawnTypes[i] = i == 2 ? "Picture Frame" : "";
		pictures.divSpawnMins[2] = 1;
		pictures.divSpawnMaxs[2] = 3;
		Marker("Powerup Spawner", tile, new Vector3(0, 0, 7)).AddComponent<PowerupPickupSpawner>().spawnPool = "Powerups";
		Marker("Idling Kitty", tile, new Vector3(-3, 0, 5)).AddComponent<HazardGatedIdlingKittySpawner>();
		HazardGatedIdlingKittySpawner golden = Marker("Idling Golden Kitty", tile, new Vector3(-3, 0, -5)).AddComponent<HazardGatedIdlingKittySpawner>();
		golden.minHazardLevel = 5;
		golden.spawnGoldenKitty = true;
		RandomSpawner furniture = Marker("Furniture Spawner", tile, new Vector3(3, 0, -6)).AddComponent<RandomSpawner>();
		furniture.objectTypes = new[] { "Chair", "Table" };
		furniture.spawnPool = "Fillers";
		furniture.chanceToSpawn = 0.5f;
		return tile;
	}

	// a hallway on fire: a hazard of the level's tier (or furniture) in its middle, with a kitty above it for a jump,
	// kitties before it, smoke under the ceiling
	static GameObject BurningHallway()
	{
		GameObject tile = RunTile("Burning Hallway", Border.BottomOpen, Border.BottomOpen, 0);
		RandomHazardSpawner hazard = Marker("Hazard Spawner", tile, new Vector3(0, 0, 2)).AddComponent<RandomHazardSpawner>();
		hazard.easyHazardTypes = new[] { "Fire", "Bush" };
		hazard.mediumHazardTypes = new[] { "Fire", "Bush", "Log", "Raised Log", "Wall" };
		hazard.hardHazardTypes = new[] { "Fire", "Log", "Fire Wall", "Raised Log", "Wall" };
		hazard.unspawnedFillerTypes = new[] { "Chair", "Table" };
		KittyLine(tile, new Vector3(0, 1.6f, 2), 4, 0, 0, 1);
		KittyLine(tile, new Vector3(0, 0, -6), 6, 1, 0, 2);
		SpawnedParticleSystem smoke = Marker("Smoke", tile, new Vector3(0, 4, 0)).AddComponent<SpawnedParticleSystem>();
		smoke.spawnPool = "Effects";
		smoke.particleType = "Smoke";
		smoke.spawnAsChild = true;
		return tile;
	}

	// a line of kitty pickups along the run: between min and max of them in the slots of division div
	static void KittyLine(GameObject tile, Vector3 position, float length, int div, int min, int max)
	{
		LinearRandomKittyPickupSpawner line = Marker("Kitty Line", tile, position).AddComponent<LinearRandomKittyPickupSpawner>();
		line.spawnerLength = length;
		line.divSpawnMins[div] = min;
		line.divSpawnMaxs[div] = max;
	}

	// the hazards (fires and bushes a slide smashes, logs, walls and fire walls to jump, a raised log to slide under),
	// the furniture and the powerups
	static void BuildZonePools()
	{
		// the logs' goals: a jump that clears a log takes the runner's head (0.95 above his feet) through the box over its
		// back edge, one that comes down on it meets the back of its top, a slide under the raised log the back of the space
		// beneath it; a runner who runs into a log is knocked back before he reaches its back
		GameObject log = Obstacle("Log", "Stumble", false, -1, 0, 0.6f, 0);
		GoalRegion(log, MissionManager.GoalType.JumpLog, new Vector3(0, 3.55f, 0.45f), new Vector3(2, 4, 0.3f));
		GoalRegion(log, MissionManager.GoalType.TouchLog, new Vector3(0, 0.7f, 0.225f), new Vector3(2, 0.2f, 0.15f));
		GameObject raisedLog = Obstacle("Raised Log", "Stumble", false, -1, 0.8f, 0.4f, 0);
		GoalRegion(raisedLog, MissionManager.GoalType.SlideUnderLog, new Vector3(0, 0.35f, 0.225f), new Vector3(2, 0.7f, 0.15f));
		Pool("Hazards", Obstacle("Fire", "Fire", true, 1, 0, 0.8f, MissionManager.GoalType.SmashFire),
			Obstacle("Bush", "Stumble", true, 1, 0, 0.8f, MissionManager.GoalType.BreakBushes), log, raisedLog,
			Obstacle("Wall", "Knockback", false, -1, 0, 1f, 0), Obstacle("Fire Wall", "Fire", false, -1, 0, 1f, 0));
		Pool("Fillers", Prefab("Chair"), Prefab("Table"), Prefab("Picture Frame"));
		Pool("Powerups", Powerup("Health Pickup", PowerupPickup.PowerupType.Health), Powerup("Invuln Pickup", PowerupPickup.PowerupType.Invuln),
			Powerup("Kitty Magnet Pickup", PowerupPickup.PowerupType.KittyMagnet));
	}

	// a trigger box across the path from bottom up that hurts and knocks the runner (stumble > 0 forward, < 0 back); a
	// smashable one gives points and the goal when smashed and goes back to its pool; fires burn with flames
	static GameObject Obstacle(string name, string damageType, bool smashable, float stumble, float bottom, float height, MissionManager.GoalType goal)
	{
		GameObject obstacle = Prefab(name);
		Box(obstacle, new Vector3(0, bottom + height / 2, 0), new Vector3(2, height, 0.6f), true);
		ObstructionDamager damager = obstacle.AddComponent<ObstructionDamager>();
		damager.damageType = damageType;
		damager.isSmashable = smashable;
		damager.stumbleForceMultiplier = stumble;
		damager.smashSound = Sound(name + " Smash");
		if (smashable)
		{
			obstacle.AddComponent<GivePointsWhenSmashed>();
			obstacle.AddComponent<DespawnWhenSmashed>();
			obstacle.AddComponent<MissionGoalWhenSmashed>().goalType = goal;
		}
		if (damageType != "Fire") return obstacle;
		SpawnedParticleSystem flames = Make("Flames", obstacle).AddComponent<SpawnedParticleSystem>();
		flames.spawnPool = "Effects";
		flames.particleType = "Flames";
		flames.spawnAsChild = true;
		return obstacle;
	}

	// a region of an obstacle that counts a goal when the runner enters it
	static void GoalRegion(GameObject obstacle, MissionManager.GoalType goal, Vector3 center, Vector3 size)
	{
		GameObject region = Make(goal + " Region", obstacle);
		Box(region, center, size, true);
		region.AddComponent<MissionGoalOnEnterRegion>().goalType = goal;
	}

	static GameObject Powerup(string name, PowerupPickup.PowerupType type)
	{
		GameObject powerup = Prefab(name);
		Box(powerup, new Vector3(0, 0.5f, 0), Vector3.one, true);
		PowerupPickup pickup = powerup.AddComponent<PowerupPickup>();
		pickup.type = type;
		pickup.collectedSound = Sound(name + " Collected");
		pickup.collectedEffect = "Powerup Sparkle";
		pickup.collectedEffectPool = "Effects";
		return powerup;
	}
}
