// What several scenes hold: the managers, the UI root with its pools, the runner, and small building helpers.
using UnityEngine;

public static partial class Scenes
{
	// zone scene, description key, lowest and highest hazard level (ZoneListManager's table)
	public static readonly string[] zoneScenes = { "Cozy Cottage", "Burning Warehouse", "Skyscraper Inferno" };
	/// <summary>
	/// Each array runs parallel to zoneScenes, so index i describes one zone: "Cozy Cottage" spans
	/// hazard levels 1 to 3, "Burning Warehouse" 4 to 7 and "Skyscraper Inferno" 8 to 10. Together
	/// they cover 1 to 10 with no gap or overlap. BuildGameManagers hands these same array objects
	/// to ZoneListManager, so an element changed here shows there too.
	/// </summary>
	static readonly string[] zoneDescs = { "ID_ZONE_01", "ID_ZONE_05", "ID_ZONE_10" };
	static readonly int[] zoneMins = { 1, 4, 8 };
	static readonly int[] zoneMaxs = { 3, 7, 10 };

	// an inactive object kept out of the scene, for pools and Instantiate
	static GameObject Prefab(string name)
	{
		// The object is marked as a prefab before it is returned. Callers add their components to
		// the returned object afterwards, so every component a builder adds lands on the prefab
		// itself.
		GameObject go = Make(name);
		PlayerLoop.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// The pool object is named with a " Pool" suffix, but poolName is the bare name. Other code
	/// finds a pool by that bare string: GUIManager's "Health Bar", the runner animation's
	/// "Effects", and the door spawners' "Fire Doors". Each prefab is registered by its transform,
	/// in the order given.
	/// </summary>
	static SpawnPool Pool(string name, params GameObject[] prefabs)
	{
		SpawnPool pool = Make(name + " Pool").AddComponent<SpawnPool>();
		pool.poolName = name;
		foreach (GameObject prefab in prefabs) pool.AddPrefab(prefab.transform);
		return pool;
	}

	/// <summary>
	/// Only the name and the length are set, with no sample data. One-off sounds take the default
	/// half second, the music tracks take 60 seconds, and tick and digit sounds take 0.1 or 0.2
	/// seconds.
	/// </summary>
	static AudioClip Sound(string name, float length = 0.5f)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	// an Animation with blank clips of one second (looping ones loop)
	static Animation Clips(GameObject go, string[] once, params string[] looping)
	{
		// Each clip is registered under its own name, so callers play it by that string. Names in
		// once play a single time, and names in looping repeat.
		Animation anim = go.AddComponent<Animation>();
		foreach (string name in once) anim.AddClip(Clip(name, WrapMode.Once), name);
		foreach (string name in looping) anim.AddClip(Clip(name, WrapMode.Loop), name);
		return anim;
	}

	/// <summary>
	/// Every clip lasts exactly one second and has no curves. Events that fire at fixed times, as
	/// in the runner's Running clip, are therefore fractions of one second.
	/// </summary>
	static AnimationClip Clip(string name, WrapMode mode)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = 1f;
		clip.wrapMode = mode;
		return clip;
	}

	/// <summary>
	/// The text defaults to empty, so labels that a handler fills in later start blank.
	/// </summary>
	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	// an NGUI button with a label "Label" that sends functionName to target
	static UIButtonMessage Button(string name, GameObject parent, string functionName, GameObject target = null)
	{
		// The child label takes the button's own name as its text, and Commands' show maps "Label"
		// back to the parent's name. The trigger collider gives NGUI something to hit. The target
		// stays null unless one is passed, as with the hub and game UI buttons.
		GameObject button = Make(name, parent);
		Label("Label", button, name);
		button.AddComponent<BoxCollider>().isTrigger = true;
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.functionName = functionName;
		message.target = target;
		return message;
	}

	// a firehouse or store button: a prefab whose click sends its message after a short delay
	static GameObject DelayedButton(string name)
	{
		// The button is a prefab, so it stays inactive until a screen handler spawns it. It gets
		// no collider and no message name here, unlike Button; only its UIButtonDelayedMessage
		// component and its "Label" child are set.
		GameObject button = Prefab(name);
		Label("Label", button, name);
		button.AddComponent<UIButtonDelayedMessage>();
		return button;
	}

	/// <summary>
	/// Colliders are solid by default. Ground and floors rely on that, while detectors and regions
	/// pass trigger as true.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// the managers every game scene holds; the hub holds the game managers itself and plays its own music
	public static void BuildManagers(bool hub)
	{
		// Outside the hub, the game managers come first, each on its own prefab and gathered by a
		// DebugOnlySingletonManager. The hub instead adds them onto "Managers" itself, after the
		// platform and social managers.
		if (!hub) BuildGameManagers(null);
		GameObject managers = Make("Managers");
		managers.AddComponent<GlobalManagers>();
		managers.AddComponent<SocialManager>();
		managers.AddComponent<MissionManager>();
		managers.AddComponent<LanguageManager>();
		managers.AddComponent<IAPManager>();
		managers.AddComponent<GamePadScreenToTV>();
		if (hub) BuildGameManagers(managers);

		// A single looping AudioSource on "Managers" plays every track. Only the hub sets
		// defaultMusicOverride, and Idyllic is the default track either way.
		MusicManager music = managers.AddComponent<MusicManager>();
		music.audioSourceComp = managers.AddComponent<AudioSource>();
		music.audioSourceComp.loop = true;
		music.readyFireGoMusic = Sound("Ready Fire Go", 60);
		music.idyllicMusic = Sound("Idyllic", 60);
		music.kittiesOnBurningRooftopsMusic = Sound("Kitties On Burning Rooftops", 60);
		music.kittiesUndergroundMusic = Sound("Kitties Underground", 60);
		music.jonesInvulnerableMusic = Sound("Jones Invulnerable", 60);
		music.defaultMusicOverride = hub;
		music.defaultMusic = MusicManager.MusicTracks.Idyllic;

		Make("Metrics").AddComponent<MetricsManager>();
		Make("Localization").AddComponent<Localization>();
	}

	// the managers DebugOnlySingletonManager brings to a scene opened on its own: on the hub's "Managers",
	// or (managers null) each on a prefab of its own, handed to a DebugOnlySingletonManager
	static void BuildGameManagers(GameObject managers)
	{
		// The debug manager exists only when managers is null. Every manager below goes through
		// Holder, so it lands either on the shared "Managers" object or on a prefab of its own.
		DebugOnlySingletonManager debug = managers == null ? Make("Debug Only Singleton Manager").AddComponent<DebugOnlySingletonManager>() : null;
		GameStateManager state = Holder(managers, "Game State Manager").AddComponent<GameStateManager>();
		PerformanceManager performance = Holder(managers, "Performance Manager").AddComponent<PerformanceManager>();
		ScoreManager score = Holder(managers, "Score Manager").AddComponent<ScoreManager>();

		HazardManager hazard = Holder(managers, "Hazard Manager").AddComponent<HazardManager>();
		// The loop fills one slot per level in arrays HazardManager already holds. For level index
		// 4 it writes a start speed of 12, an end speed of 17, a spawn scalar of 0.7 and a length
		// of 50. The tier multiplies before dividing, so it is 1 plus the whole part of 3i over
		// the level count, which stays between 1 and 3. Dividing first would give 0 for any count
		// above 3.
		for (int i = 0; i < HazardManager.numHazardLevels; i++)
		{
			hazard.startSpeeds[i] = 8f + i;
			hazard.endSpeeds[i] = 11f + 1.5f * i;
			hazard.spawnChanceScalars[i] = 0.5f + 0.05f * i;
			hazard.hazardSpawnTiers[i] = 1 + i * 3 / HazardManager.numHazardLevels;
			hazard.levelLengths[i] = 30f + 5f * i;
		}

		ZoneListManager zones = Holder(managers, "Zone List Manager").AddComponent<ZoneListManager>();
		// These scene names match the strings the hub's own tile uses, "Initial Firehouse". The
		// zone arrays go in by reference.
		zones.initialLoadingScene = "LoadingScene";
		zones.initialFirehouseScene = "Initial Firehouse";
		zones.zoneSceneNames = zoneScenes;
		zones.zoneDescNames = zoneDescs;
		zones.zoneMinHazardLevels = zoneMins;
		zones.zoneMaxHazardLevels = zoneMaxs;

		KittyManager kitties = Holder(managers, "Kitty Manager").AddComponent<KittyManager>();
		// This is the same array KittyPrefabs names its prefabs from, so every type the manager
		// asks for exists in the "Kitties" pool.
		kitties.kittyTypes = kittyTypes;

		// The pool and pip names must match BuildUI's "Health Bar" pool and its "Red Pip" and
		// "Gray Pip" prefabs. Only the fade from black names a message to send when it finishes.
		GUIManager gui = Holder(managers, "GUI Manager").AddComponent<GUIManager>();
		gui.menuDisabledSound = Sound("Menu Disabled");
		gui.healthBarPool = "Health Bar";
		gui.healthBarRedPipType = "Red Pip";
		gui.healthBarGrayPipType = "Gray Pip";
		gui.fadeToBlackAnchorPrefab = Fade("Fade To Black", Color.clear, Color.black);
		gui.fadeFromBlackAnchorPrefab = Fade("Fade From Black", Color.black, Color.clear, "FadeInFinished");
		gui.livesDisplayAnchorPrefab = LivesDisplay();
		gui.continueScreenAnchorSetPrefab = ContinueScreen();
		// In the hub, debug is null and the managers already sit on "Managers", so nothing is
		// handed over.
		if (debug == null) return;
		debug.gameStateManagerPrefab = state;
		debug.GUIManagerPrefab = gui;
		debug.hazardManagerPrefab = hazard;
		debug.kittyManagerPrefab = kitties;
		debug.scoreManagerPrefab = score;
		debug.zoneListManagerPrefab = zones;
		debug.performanceManagerPrefab = performance;
	}

	/// <summary>
	/// Passing managers puts every manager on that one object. Passing null gives each manager a
	/// fresh prefab named after it.
	/// </summary>
	static GameObject Holder(GameObject managers, string name) { return managers ?? Prefab(name); }

	// a full-screen texture whose colour tweens over a second; its receiver is the fade itself until GUIManager sets one
	static GameObject Fade(string name, Color from, Color to, string callWhenFinished = "")
	{
		// The texture starts at the from colour, so the screen shows that colour before the
		// tween's first step.
		GameObject fade = Prefab(name);
		fade.AddComponent<UITexture>().color = from;
		TweenColor tween = fade.AddComponent<TweenColor>();
		tween.from = from;
		tween.to = to;
		tween.eventReceiver = fade;
		tween.callWhenFinished = callWhenFinished;
		fade.AddComponent<FadeScreenHandler>().colorTween = tween;
		return fade;
	}

	/// <summary>
	/// The list order sets the prefab order in the "Kitties" pool, and the golden kitty is appended
	/// after the last entry.
	/// </summary>
	static readonly string[] kittyTypes = { "Tabby Kitty", "Black Kitty", "White Kitty" };

	// "UIRoot" with the loading screen, the NGUI camera and the pools of the UI and the kitties
	public static GameObject BuildUI()
	{
		// The UI camera renders only the NGUI layer, because 1 shifted by that layer number is its
		// sole mask bit. The main camera's mask is the exact complement, so each object is drawn
		// by one camera alone.
		GameObject root = BuildUIRoot();
		root.AddComponent<UIRoot>();
		GameObject camera = Make("UI Camera", root);
		camera.layer = LayerMask.NameToLayer("NGUI");
		camera.AddComponent<Camera>().cullingMask = 1 << camera.layer;
		camera.AddComponent<UICamera>();

		// Every screen the game swaps to is a prefab in the one "UI" pool, and "Empty UI" is the
		// blank screen among them.
		Pool("UI", Prefab("Empty UI"), GameUI(), MainRoomUI(), ShopUI(), ChoiceHallwayUI(), PauseScreenUI());
		Pool("Health Bar", Pip("Red Pip", Color.red), Pip("Gray Pip", new Color(0.5f, 0.5f, 0.5f, 1f)));
		Pool("Kitties", KittyPrefabs());
		// Only the halo loops, while the rescue and celebration effects play once. All three names
		// match the effect fields KittyPickupPrefabs sets.
		Pool("Kitty Effects", Particles("Kitty Halo", true), Particles("Kitty Rescue"), Particles("Kitty Celebration"));
		return root;
	}

	static GameObject GameUI()
	{
		// The jump and slide buttons mirror each other: each carries the other's message and label
		// as its reversed pair. The pause button's message has no target and gets
		// PauseButtonHandler on the same object.
		GameObject ui = Prefab("Game UI");
		Make("UI Health Bar Panel", ui).AddComponent<UIPanel>();
		Label("UI Kitty Conga Counter Label", ui);
		Label("UI FPS Label", ui);
		JumpSlideButton(Button("UI Jump Button", ui, "TriggerJump"), "TriggerJump", "TriggerSlide", "JUMP", "SLIDE");
		JumpSlideButton(Button("UI Slide Button", ui, "TriggerSlide"), "TriggerSlide", "TriggerJump", "SLIDE", "JUMP");
		Button("UI Pause Button", ui, "OpenPauseScreen").gameObject.AddComponent<PauseButtonHandler>();
		return ui;
	}

	static GameObject Pip(string name, Color color)
	{
		GameObject pip = Prefab(name);
		pip.AddComponent<UITexture>().color = color;
		return pip;
	}

	static void JumpSlideButton(UIButtonMessage button, string message, string reversedMessage, string text, string reversedText)
	{
		// The "Label" child always exists because Button creates it, and the label's object also
		// serves as the button's visual. The handler is given both message and label pairs, so
		// swapping inputs needs no other object.
		JumpSlideButtonHandler handler = button.gameObject.AddComponent<JumpSlideButtonHandler>();
		handler.buttonMessageComp = button;
		handler.buttonLabelComp = button.transform.FindChild("Label").GetComponent<UILabel>();
		handler.buttonVisualObj = handler.buttonLabelComp.gameObject;
		handler.normalInputMessage = message;
		handler.reversedInputMessage = reversedMessage;
		handler.normalInputLabel = text;
		handler.reversedInputLabel = reversedText;
	}

	// a screen that slides in from below on real time; its receiver is the screen itself
	static TweenPosition SlideIn(GameObject screen, float duration)
	{
		// The screen starts 720 units below its place and eases in and out. Its finish callbacks
		// reach the screen's own handler.
		TweenPosition tween = screen.AddComponent<TweenPosition>();
		tween.from = new Vector3(0, -720, 0);
		tween.duration = duration;
		tween.method = UITweener.Method.EaseInOut;
		tween.eventReceiver = screen;
		return tween;
	}

	// the pause menu: options (volumes, input checkboxes, resets), language and extras panels, and their tabs
	static GameObject PauseScreenUI()
	{
		// Every pause button and control passes ui as its receiver, so all their messages reach
		// the PauseScreenHandler on that object. The three tab buttons call the show methods for
		// the matching panels.
		GameObject ui = Prefab("Pause Screen Desktop UI");
		PauseScreenHandler pause = ui.AddComponent<PauseScreenHandler>();
		pause.screenTween = SlideIn(ui, 0.3f);
		pause.swoopInSound = Sound("Swoop In");
		pause.swoopOutSound = Sound("Swoop Out");
		Button("Close Button", ui, "ClosePauseScreen", ui);
		Button("Options Button", ui, "ShowOptionsPanel", ui);
		Button("Language Button", ui, "ShowLanguagePanel", ui);
		Button("Extras Button", ui, "ShowExtrasPanel", ui);

		// panel is reused for each of the three panels in turn, so the controls below each
		// assignment land on the panel just made.
		pause.optionsPanel = Make("Options Panel", ui).AddComponent<UIPanel>();
		GameObject panel = pause.optionsPanel.gameObject;
		pause.musicVolumeSlider = Slider("Music Volume Slider", panel, ui, "OnMusicVolumeChanged");
		pause.soundsVolumeSlider = Slider("Sounds Volume Slider", panel, ui, "OnSoundsVolumeChanged");
		pause.inputButtonsVisibleCheckbox = Checkbox("Buttons Visible Checkbox", panel, ui, "OnInputButtonsVisibleChanged");
		pause.reverseInputsCheckbox = Checkbox("Reverse Inputs Checkbox", panel, ui, "OnReverseInputsChanged");
		Button("Reset Hazard Level Button", panel, "ResetHazardLevel", ui);
		Button("Reset Progress Button", panel, "ResetPlayerProgress", ui);

		pause.languagePanel = Make("Language Panel", ui).AddComponent<UIPanel>();
		panel = pause.languagePanel.gameObject;
		Button("English Button", panel, "OnEnglishButtonPressed", ui);
		Button("German Button", panel, "OnGermanButtonPressed", ui);
		Button("French Button", panel, "OnFrenchButtonPressed", ui);

		pause.extrasPanel = Make("Extras Panel", ui).AddComponent<UIPanel>();
		panel = pause.extrasPanel.gameObject;
		Button("Email Button", panel, "OnEmailButtonPressed", ui);
		Button("Facebook Button", panel, "OnFacebookButtonPressed", ui);
		Button("Twitter Button", panel, "OnTwitterButtonPressed", ui);
		Button("Leaderboards Button", panel, "OnLeaderboardsButtonPressed", ui);
		Button("Restore Purchases Button", panel, "OnRestorePurchasesButtonPressed", ui);
		Button("Rate Button", panel, "OnRateButtonPressed", ui);
		Button("Quit Button", panel, "OnQuitButtonPressed", ui);
		return ui;
	}

	static UISlider Slider(string name, GameObject parent, GameObject receiver, string functionName)
	{
		// Unlike a checkbox, the slider gets no collider; Commands' slide sets sliderValue
		// directly instead. Changes go to functionName on the receiver.
		UISlider slider = Make(name, parent).AddComponent<UISlider>();
		slider.eventReceiver = receiver;
		slider.functionName = functionName;
		return slider;
	}

	// a click toggles it
	static UICheckbox Checkbox(string name, GameObject parent, GameObject receiver, string functionName)
	{
		// The trigger collider is what lets a click reach UICheckbox.
		GameObject box = Make(name, parent);
		box.AddComponent<BoxCollider>().isTrigger = true;
		UICheckbox check = box.AddComponent<UICheckbox>();
		check.eventReceiver = receiver;
		check.functionName = functionName;
		return check;
	}

	// "N LIVES", sliding in after a death
	static GameObject LivesDisplay()
	{
		// The display slides in over half a second, and its label text is filled in by
		// LivesDisplayHandler.
		GameObject display = Prefab("Lives Display");
		LivesDisplayHandler lives = display.AddComponent<LivesDisplayHandler>();
		lives.screenTween = SlideIn(display, 0.5f);
		lives.livesDisplayLabel = Label("Lives Label", display);
		lives.livesReductionSound = Sound("Lives Reduction");
		return display;
	}

	// the countdown to continue for GK, with its confirm and cancel buttons
	static GameObject ContinueScreen()
	{
		// The slide-in lasts exactly as long as ContinueScreenHandler's own hide time. The confirm
		// button's label is found as its "Label" child, the only UILabel beneath it.
		GameObject screen = Prefab("Continue Screen");
		ContinueScreenHandler handler = screen.AddComponent<ContinueScreenHandler>();
		handler.continueCountdownTween = SlideIn(screen, ContinueScreenHandler.TimeToHideContinueScreen);
		handler.confirmButtonObj = Button("Continue Confirm Button", screen, "ConfirmContinue", screen).gameObject;
		handler.cancelButtonObj = Button("Continue Cancel Button", screen, "CancelContinue", screen).gameObject;
		handler.continueButtonLabel = handler.confirmButtonObj.GetComponentInChildren<UILabel>();
		handler.continueCountdownLabel = Label("Continue Countdown", screen);
		handler.continuePriceLabel = Label("Continue Price", screen);
		handler.continueStartSound = Sound("Continue Start");
		handler.continueDigitSound = Sound("Continue Digit", 0.2f);
		handler.continueConfirmSound = Sound("Continue Confirm");
		return screen;
	}

	// the hub's buttons: they send their message to the firehouse region
	static GameObject MainRoomUI()
	{
		// None of these buttons gets a target.
		GameObject ui = Prefab("Firehouse Main Room UI");
		Button("UI Missions Button", ui, "ShowJustMissions");
		Button("UI Store Button", ui, "GoUpstairs");
		Button("UI Run Button", ui, "GoToChoiceHallway");
		return ui;
	}

	static GameObject ShopUI()
	{
		// Both pole buttons send GoDownstairs, so either one leaves the store.
		GameObject ui = Prefab("Firehouse Shop UI");
		Button("UI Pole Button 1", ui, "GoDownstairs");
		Button("UI Pole Button 2", ui, "GoDownstairs");
		return ui;
	}

	static GameObject ChoiceHallwayUI()
	{
		GameObject ui = Prefab("Choice Hallway UI");
		Button("UI Return To Main Room Button", ui, "GoBackToMainRoom");
		Button("UI Door 1 Button", ui, "GoToDoor1");
		Button("UI Door 2 Button", ui, "GoToDoor2");
		Button("UI Door 3 Button", ui, "GoToDoor3");
		return ui;
	}

	// the kitty types and the golden kitty: pickups that idle, run and get rescued
	static GameObject[] KittyPrefabs()
	{
		// There is one slot per kitty type plus one more. With three types the array holds four
		// prefabs, and the golden kitty is index 3.
		GameObject[] prefabs = new GameObject[kittyTypes.Length + 1];
		for (int i = 0; i < prefabs.Length; i++)
		{
			GameObject kitty = Prefab(i < kittyTypes.Length ? kittyTypes[i] : "Golden Kitty");
			KittyPickup pickup = kitty.AddComponent<KittyPickup>();
			pickup.rescueSounds = new[] { Sound("Meow") };
			pickup.sadSound = Sound("Sad Meow");
			pickup.haloEffect = "Kitty Halo";
			pickup.rescueEffect = "Kitty Rescue";
			pickup.celebrationEffect = "Kitty Celebration";
			// The golden kitty gives 1 golden point and 0 ordinary points. The other kitties keep
			// the point values KittyPickup starts with.
			if (i == kittyTypes.Length)
			{
				pickup.kittyPointValue = 0;
				pickup.goldenKittyPointValue = 1;
			}
			IdlingKittyAnimation idle = kitty.AddComponent<IdlingKittyAnimation>();
			idle.idleAnimations = new[] { "Idle 1", "Idle 2" };
			idle.expectantAnimation = "Expectant";
			idle.celebrationAnimation = "Celebration";
			idle.sadAnimation = "Sad";
			// Expectant, Celebration and Sad play once, while both idles, Running and Pickup loop.
			idle.meshAnimComp = Clips(kitty, new[] { "Expectant", "Celebration", "Sad" }, "Idle 1", "Idle 2", "Running", "Pickup");
			// The one-unit trigger cube has its center half a unit up, so its bottom sits at the
			// kitty's pivot.
			Box(kitty, new Vector3(0, 0.5f, 0), Vector3.one, true);
			prefabs[i] = kitty;
		}
		return prefabs;
	}

	// the runner, named and tagged "Player", standing at position: his pivot is in the middle of his body, his feet
	// as far below it as those of the sliding body SideScrollingRunnerMovement gives him
	public static GameObject BuildRunner(Vector3 position)
	{
		// The runner is built first and placed only at the end, so his children move with him.
		GameObject player = Make("Player");
		player.tag = "Player";
		CharacterController controller = player.AddComponent<CharacterController>();
		controller.radius = 0.3f;
		controller.height = 0.95f;
		SideScrollingRunnerMovement movement = player.AddComponent<SideScrollingRunnerMovement>();
		movement.jumpHeight = 2f;
		movement.slideSpeed = 12f;
		movement.slideLength = 0.5f;
		SideScrollingRunnerPlayerAI ai = player.AddComponent<SideScrollingRunnerPlayerAI>();
		SideScrollingRunnerAnimation anim = player.AddComponent<SideScrollingRunnerAnimation>();
		anim.jumpSound = Sound("Jump");
		anim.landSound = Sound("Land");
		anim.footstepSound = Sound("Footstep");
		anim.slideSound = Sound("Slide");
		anim.painSound = Sound("Pain");
		anim.deathSound = Sound("Death");
		anim.deadSound = Sound("Dead");
		anim.stumbleSound = Sound("Stumble");
		anim.footstepIndoorsSound = Sound("Footstep Indoors");
		anim.punchThroughFireSound = Sound("Punch Through Fire");
		anim.fireAppearSound = Sound("Fire Appear");
		anim.fireDisappearSound = Sound("Fire Disappear");
		anim.fireRushForwardSound = Sound("Fire Rush Forward");
		anim.impactEffectsPool = "Effects";
		anim.stumbleEffect = "Stumble";
		anim.painEffect = "Pain";
		anim.deathEffect = "Death";
		anim.footstepEffect = "Footstep";
		anim.footstepIndoorsEffect = "Footstep Indoors";
		anim.slidingEffect = "Sliding";
		anim.jumpEffect = "Jump";
		anim.landEffect = "Land";
		anim.punchThroughFireEffect = "Punch Through Fire";
		// RunnerSoul is handed the movement and AI components made above on the same object.
		RunnerSoul soul = player.AddComponent<RunnerSoul>();
		soul.sideScrollingRunnerMovementComp = movement;
		soul.sideScrollingRunnerPlayerAIComp = ai;
		KittyCongaLineAI conga = player.AddComponent<KittyCongaLineAI>();
		player.AddComponent<PickupListener>().congaLineComp = conga;
		player.AddComponent<AudioSource>();
		player.AddComponent<CameraController>();
		// held switched off: switched on it hurts the runner every second he stands in the firehouse at the end of a zone
		player.AddComponent<RunnerDamageMonitor>().enabled = false;
		InvulnEffectListener invuln = player.AddComponent<InvulnEffectListener>();
		invuln.redStreamerEffect = Make("Red Streamer", player).AddComponent<ParticleSystem>();
		invuln.orangeStreamerEffect = Make("Orange Streamer", player).AddComponent<ParticleSystem>();
		invuln.yellowStreamerEffect = Make("Yellow Streamer", player).AddComponent<ParticleSystem>();
		player.AddComponent<KittyMagnetEffectListener>().inboundParticleEffect = Make("Kitty Magnet Inbound", player).AddComponent<ParticleSystem>();
		// the kitty magnet pulls in the kitties from a little behind the runner to well ahead of him
		GameObject magnet = Make("Kitty Pickup Magnet", player);
		// The box runs from 3 units behind the runner to 13 ahead, from 2 below to 4 above him,
		// and 2 to each side.
		Box(magnet, new Vector3(0, 1, 5), new Vector3(4, 6, 16), true);
		magnet.AddComponent<KittyPickupMagnet>();
		// the effects the runner, his pickups and the tiles spawn: one-shots end after a second, the rest loop
		Pool("Effects", Particles("Stumble"), Particles("Pain"), Particles("Death"), Particles("Footstep"), Particles("Footstep Indoors"),
			Particles("Jump"), Particles("Land"), Particles("Punch Through Fire"), Particles("Powerup Sparkle"),
			Particles("Sliding", true), Particles("Flames", true), Particles("Smoke", true));

		GameObject head = Make("Head Space", player);
		// The head box spans 0.25 to 0.59 above the pivot. The smashable box reaches 0.3 to 0.9
		// ahead of him and 0.4 above and below.
		Box(head, new Vector3(0, 0.42f, 0), new Vector3(0.6f, 0.34f, 0.6f), true);
		head.AddComponent<RigidProximityMonitor>();
		GameObject smash = Make("Smashable Detector", player);
		Box(smash, new Vector3(0, 0, 0.6f), new Vector3(0.6f, 0.8f, 0.6f), true);
		smash.AddComponent<SmashableProximityMonitor>();

		GameObject mesh = Make("Mesh", player);
		Animation meshAnim = Clips(mesh, new[] { "Jump", "Land", "Pained Rebound", "Dead", "Sliding Intro", "Sliding Outro",
			"Dive Into Firehouse", "Run Up Firehouse Stairs", "Slide Down Firehouse Pole",
			"Run From Firehouse Main Room To Choice Hallway", "Run From Choice Hallway To Firehouse Main Room",
			"Rescued By Kitties After Death", "Jump To Looking At Screen", "Jump From Looking At Screen" },
			"Running", "Idling", "Falling", "Sliding Loop", "Running Hands");
		// Running is rebuilt with two footstep events and added under the same name as the plain
		// clip Clips gave it. Each one-second loop calls FootstepEffect at its quarter and
		// three-quarter marks. Unity delivers animation events to scripts on the object holding
		// the Animation, so SideScrollingRunnerAnimationEvents sits on "Mesh".
		AnimationClip running = Clip("Running", WrapMode.Loop);
		running.AddEvent(FootEvent(0.25f));
		running.AddEvent(FootEvent(0.75f));
		meshAnim.AddClip(running, "Running");
		mesh.AddComponent<SideScrollingRunnerAnimationEvents>();
		Make("Animated Center", mesh);
		player.transform.position = position;
		return player;
	}

	static GameObject Particles(string name, bool loop = false)
	{
		// Every effect runs for one second; loop decides whether it repeats or ends there.
		GameObject effect = Prefab(name);
		ParticleSystem particles = effect.AddComponent<ParticleSystem>();
		particles.loop = loop;
		particles.duration = 1f;
		return effect;
	}

	static AnimationEvent FootEvent(float time)
	{
		AnimationEvent e = new AnimationEvent();
		e.functionName = "FootstepEffect";
		e.time = time;
		return e;
	}

	// the camera that films the game
	static GameObject BuildMainCamera(Vector3 position)
	{
		// The mask takes everything except the NGUI layer, the complement of the UI camera's mask.
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = position;
		camera.AddComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("NGUI"));
		return camera;
	}
}
