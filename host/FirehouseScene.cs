// "Initial Firehouse" (the hub), the firehouse and choice-hallway tiles that zones reuse, and "LoadingScene".
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The tile prefabs built here are named "Initial Firehouse" and "Choice Hallway", exactly the
	/// strings WangManager is given. The camera starts 12 units to the side and 3 up.
	/// </summary>
	static void BuildInitialFirehouse()
	{
		BuildManagers(true);
		BuildUI();
		BuildFirehousePools(FirehouseTile("Initial Firehouse", true), ChoiceHallwayTile());
		BuildWangManager(BuildMainCamera(new Vector3(-12, 3, 0)), "Initial Firehouse", "Initial Firehouse", "Choice Hallway");
	}

	// the runner, and the tile generator that lays the first tile under his feet
	static void BuildWangManager(GameObject camera, string firstTile, string firehouseTile, params string[] tiles)
	{
		// Only names go into WangManager, and each must match a prefab in the "Wang Tiles" pool.
		// The first tile is offset half a unit down and the runner stands half a unit up, one unit
		// apart.
		WangManager wang = Make("Wang Manager").AddComponent<WangManager>();
		wang.wangTileTypes = tiles;
		wang.firstTileType = firstTile;
		wang.firehouseTileType = firehouseTile;
		wang.choiceHallwayTileType = "Choice Hallway";
		wang.firstTilePositionOffset = new Vector3(0, -0.5f, 0);
		wang.playerObj = BuildRunner(new Vector3(0, 0.5f, 0));
		wang.sideScrollingCameraObj = camera;
	}

	static void BuildLoadingScene()
	{
		// This scene has only the UI root and a LoadingSceneHandler, with no managers or runner.
		// It relies on the root BuildUIRoot returns carrying a LoadingScreenUI.
		BuildUIRoot().GetComponent<LoadingScreenUI>().showLoadingScreen = true;
		Make("Loading").AddComponent<LoadingSceneHandler>();
	}

	// the pools of the firehouse's tiles, doors and the chasing fire
	static void BuildFirehousePools(params GameObject[] tiles)
	{
		// These pool names are the strings the firehouse region and the door spawners ask for:
		// "Fire Doors" holds the "Fire Door" prefab, and "Player Specific" holds "Deadly Fire".
		Pool("Wang Tiles", tiles);
		Pool("Fire Doors", FireDoor(Prefab("Fire Door")));
		GameObject fire = Prefab("Deadly Fire");
		Make("Root", fire);
		Pool("Player Specific", fire);
	}

	// a door that opens upwards: FireDoorAI moving its "Mesh" child
	static GameObject FireDoor(GameObject door)
	{
		// This takes any object, not only prefabs, so it also builds the run-button screen and the
		// screen doors. The "Mesh" child travels 4 units between its down and up positions.
		Make("Mesh", door);
		FireDoorAI ai = door.AddComponent<FireDoorAI>();
		ai.localDownPos = Vector3.zero;
		ai.localUpPos = new Vector3(0, 4, 0);
		ai.openSound = Sound("Door Open");
		ai.closeSound = Sound("Door Close");
		ai.bounceSound = Sound("Door Bounce");
		return door;
	}

	static WangTile Tile(GameObject tile, float length)
	{
		// Every tile gets the same borders, so any tile can join any other. The ground is 10 wide,
		// 1 thick and as deep as the tile, with its top at the tile's local height 0.
		WangTile wang = tile.AddComponent<WangTile>();
		wang.leftBorder = WangManager.LeftRightBorderTypes.BottomOpen;
		wang.rightBorder = WangManager.LeftRightBorderTypes.BottomOpen;
		wang.topBorder = WangManager.TopBottomBorderTypes.None;
		wang.bottomBorder = WangManager.TopBottomBorderTypes.None;
		wang.tileLength = length;
		Box(Make("Ground", tile), new Vector3(0, -0.5f, 0), new Vector3(10, 1, length));
		return wang;
	}

	static GameObject Marker(string name, GameObject parent, Vector3 position)
	{
		// The position is local to the parent, so markers move with their tile.
		GameObject marker = Make(name, parent);
		marker.transform.localPosition = position;
		return marker;
	}

	// the firehouse: its main room downstairs with the screen, the store upstairs, the doors and the idling kitties
	static GameObject FirehouseTile(string name, bool initial, bool tutorial = false)
	{
		GameObject tile = Prefab(name);
		// A length of 40 makes the ground run from -20 to 20 along z. The upstairs floor's top
		// sits at height 5 between z 0 and 10, so the stand positions at 0.5 and 5.5 are each half
		// a unit above their floor.
		Tile(tile, 40);
		Box(Make("Upstairs Floor", tile), new Vector3(0, 4.5f, 5), new Vector3(10, 1, 10));
		Marker("Firehouse Main Room Downstairs Stand Pos", tile, new Vector3(0, 0.5f, -10));
		Marker("Firehouse Main Room Downstairs Screen Stand Pos", tile, new Vector3(0, 0.5f, -5));
		Marker("Firehouse Main Room Upstairs Stand Pos", tile, new Vector3(0, 5.5f, 2));
		Marker("Firehouse Main Room Upstairs Screen Stand Pos", tile, new Vector3(0, 5.5f, 6));

		GameObject regionObj = Make("Firehouse Main Room Region", tile);
		// The region spans heights 0 to 8 and z from -20 to 16. That covers both floors, the outer
		// door at -19 and the inner door at 12.
		Box(regionObj, new Vector3(0, 4, -2), new Vector3(10, 8, 36), true);
		FirehouseMainRoomRegion region = regionObj.AddComponent<FirehouseMainRoomRegion>();
		region.isInitialFirehouse = initial;
		region.isTutorialFirehouse = tutorial;
		region.textPunctuationSound = Sound("Text Punctuation");
		region.deadlyFireType = "Deadly Fire";
		region.deadlyFirePool = "Player Specific";
		region.outerFireDoor = DoorSpawner("Outer Fire Door", tile, new Vector3(0, 0, -19));
		region.innerFireDoor = DoorSpawner("Inner Fire Door", tile, new Vector3(0, 0, 12));
		region.runButtonScreen = FireDoor(Marker("Run Button Screen", tile, new Vector3(4, 0, -5))).GetComponent<FireDoorAI>();
		region.mainRoomHazardLabel = Label("Main Room Hazard Label", tile);
		region.storeHazardLabel = Label("Store Hazard Label", tile);

		GameObject kitties = Make("Idling Kitties", tile);
		// Five spawners line up at z -15, -13, -11, -9 and -7. They need hazard levels 1, 1, 2, 3
		// and 5, and only the last one, at level 5, spawns the golden kitty.
		int[] minLevels = { 1, 1, 2, 3, 5 };
		for (int i = 0; i < minLevels.Length; i++)
		{
			HazardGatedIdlingKittySpawner spawner = Marker("Idling Kitty " + (i + 1), kitties, new Vector3(-3, 0, -15 + 2 * i)).AddComponent<HazardGatedIdlingKittySpawner>();
			spawner.minHazardLevel = minLevels[i];
			spawner.spawnGoldenKitty = i == minLevels.Length - 1;
		}
		region.mainRoomIldingKittiesGroup = kitties;
		region.mainRoomScreenHandlerComp = MainRoomScreen(tile, kitties);
		region.storeScreenHandlerComp = StoreScreen(tile, region);
		return tile;
	}

	static RandomSpawner DoorSpawner(string name, GameObject tile, Vector3 position)
	{
		RandomSpawner spawner = Marker(name, tile, position).AddComponent<RandomSpawner>();
		spawner.objectTypes = new[] { "Fire Door" };
		spawner.spawnPool = "Fire Doors";
		return spawner;
	}

	// the main room's big screen and the windows, cards and buttons it shows
	static MainRoomScreenHandler MainRoomScreen(GameObject tile, GameObject kitties)
	{
		// Every button and window here is a prefab for the screen handler to spawn, and the bars
		// are UISliders its handlers fill.
		GameObject screenObj = Make("Main Room Screen", tile);
		MainRoomScreenHandler screen = screenObj.AddComponent<MainRoomScreenHandler>();
		screen.mainScreenPanel = Make("Main Screen Panel", screenObj).AddComponent<UIPanel>();
		screen.mainRoomScreenKLabel = Label("K Label", screenObj);
		screen.mainRoomScreenGKLabel = Label("GK Label", screenObj);
		screen.mainRoomIldingKittiesGroup = kitties;
		FireDoor(Make("Screen Door", screenObj));
		screen.continueButtonPrefab = DelayedButton("Continue Button");
		screen.tweetScoreButtonPrefab = DelayedButton("Tweet Score Button");
		screen.tweetScoreRewardedButtonPrefab = DelayedButton("Tweet Score Rewarded Button");
		screen.goToStoreButtonPrefab = DelayedButton("Go To Store Button");
		screen.tutorialButtonPrefab = DelayedButton("Tutorial Button");
		screen.skipStoreButtonPrefab = DelayedButton("Skip Button");
		screen.leaderboardButtonPrefab = DelayedButton("Leaderboard Button");

		GameObject window = Prefab("Text Window");
		window.AddComponent<TextWindowElementHandler>().textLabel = Label("Text", window);
		screen.textWindowElementPrefab = window;

		window = Prefab("End Of Level Window");
		EndOfLevelWindowElementHandler end = window.AddComponent<EndOfLevelWindowElementHandler>();
		end.titleLabel = Label("Title", window);
		end.textLabel = Label("Description", window);
		end.hazardBonusLabel = Label("Hazard Bonus", window);
		end.KEarnedLabel = Label("K Earned", window);
		end.GKEarnedLabel = Label("GK Earned", window);
		screen.endOfLevelWindowElementPrefab = window;

		window = Prefab("After Action Report");
		AfterActionReportElementHandler report = window.AddComponent<AfterActionReportElementHandler>();
		report.tipLabel = Label("Tip", window);
		report.KEarnedLabel = Label("K Earned", window);
		report.KEarnedBar = Make("K Earned Bar", window).AddComponent<UISlider>();
		report.GKEarnedLabel = Label("GK Earned", window);
		report.GKEarnedBar = Make("GK Earned Bar", window).AddComponent<UISlider>();
		report.soundPerTick = Sound("Tick", 0.1f);
		screen.afterActionReportElementPrefab = window;

		window = Prefab("Leaderboard");
		LeaderboardElementHandler board = window.AddComponent<LeaderboardElementHandler>();
		board.finalScoreHeader = Label("Final Score Header", window);
		board.finalScoreLabel = Label("Final Score", window);
		board.personalHighScoreHeader = Label("Best Score Header", window);
		board.personalHighScoreLabel = Label("Best Score", window);
		board.newHighScoreCelebrationLabel = Label("New High Score", window);
		screen.leaderboardElementPrefab = window;

		window = Prefab("Mission Card");
		MissionProgressElementHandler card = window.AddComponent<MissionProgressElementHandler>();
		card.nameLabel = Label("Name", window);
		card.descLabel = Label("Description", window);
		card.rewardLabel = Label("Reward", window);
		card.progressLabel = Label("Progress", window);
		card.progressBar = Make("Progress Bar", window).AddComponent<UISlider>();
		card.soundPerTick = Sound("Tick", 0.1f);
		screen.missionProgressElementPrefab = window;
		return screen;
	}

	// the store's screen upstairs: panel, currency labels and button, the kitty at the counter, the door the region
	// opens, and the buttons and windows the store spawns (the prices are the script's own)
	static StoreScreenHandler StoreScreen(GameObject tile, FirehouseMainRoomRegion region)
	{
		// At height 5 the store screen sits above the upstairs floor, with the store kitty 3 units
		// to its side. Its idles loop and its other animations play once.
		GameObject screenObj = Marker("Store Screen", tile, new Vector3(0, 5, 8));
		StoreScreenHandler store = screenObj.AddComponent<StoreScreenHandler>();
		store.mainRoomRegionReference = region;
		store.storeScreenPanelReference = Make("Store Screen Panel", screenObj).AddComponent<UIPanel>();
		store.storeScreenConsoleLabelReference = Label("Store Console Label", screenObj);
		store.storeGKLabelReference = Label("Store GK Label", screenObj);
		store.storeKLabelInstance = Label("Store K Label", screenObj);
		store.storeCurrencyButtonReference = Make("Store Currency Button", screenObj).AddComponent<UIButtonDelayedMessage>();
		store.storeKittyReference = Marker("Store Kitty", tile, new Vector3(3, 5, 8));
		IdlingStoreKittyAnimation kitty = store.storeKittyReference.AddComponent<IdlingStoreKittyAnimation>();
		kitty.idleAnimations = new[] { "Idle 1", "Idle 2" };
		kitty.expectantAnimation = "Expectant";
		kitty.celebrationAnimation = "Celebration";
		kitty.sadAnimation = "Sad";
		kitty.meshAnimComp = Clips(kitty.gameObject, new[] { "Expectant", "Celebration", "Sad" }, "Idle 1", "Idle 2");
		FireDoor(Make("Store Screen Door", screenObj));
		store.UIStore2x6GreenButtonPrefab = StoreButton2x6("Store 2x6 Green Button");
		store.UIStore2x6GoldButtonPrefab = StoreButton2x6("Store 2x6 Gold Button");
		store.UIStore4x6GreenButtonPrefab = DelayedButton("Store 4x6 Green Button");
		store.UIStoreBackButtonPrefab = DelayedButton("Store Back Button");
		store.UIStoreLeftButtonPrefab = DelayedButton("Store Left Button");
		store.UIStoreRightButtonPrefab = DelayedButton("Store Right Button");
		GameObject window = Prefab("Store Buy Window");
		// Only these five labels are made, named as the store's buy window expects.
		foreach (string label in new[] { "Item Name Label", "Item General Description Label", "Item Rank Description Label", "Item Cost Label", "Item Discount Label" })
			Label(label, window);
		store.UIStoreBuyWindowPrefab = window;
		return store;
	}

	// a category or item button: its name on "Label", its rank on "Sub Label"
	static GameObject StoreButton2x6(string name)
	{
		GameObject button = DelayedButton(name);
		Label("Sub Label", button);
		return button;
	}

	// the hallway behind the firehouse, where the run to the next zone starts
	static GameObject ChoiceHallwayTile()
	{
		// The 20-long tile has a trigger covering its whole length, heights 0 to 4. Both region
		// scripts on that trigger see the runner enter, and the stand position is half a unit
		// above the ground.
		GameObject tile = Prefab("Choice Hallway");
		Tile(tile, 20);
		GameObject region = Make("Choice Hallway Region", tile);
		Box(region, new Vector3(0, 2, 0), new Vector3(10, 4, 20), true);
		region.AddComponent<FirehouseChoiceHallwayRegion>();
		region.AddComponent<FadeToSceneLoadRegion>();
		Marker("Choice Hallway Stand Pos", tile, new Vector3(0, 0.5f, 0));
		return tile;
	}
}
