/*
 * Drives single zone runs. Start loads Cozy Cottage to apply the returning save and the caller's
 * int prefs, then loads the zone for the hazard level, lays only the given tiles, sets that
 * level's length and runs half a second before handing back the runner's RunnerSoul. The helpers
 * step frames until something happens or a cap runs out; the tests read ScoreManager,
 * MissionManager goal progress, active pool children, one-shot sounds and animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Goal = MissionManager.GoalType;

// A zone run: kitties, the conga line, powerups, obstacles, smashing and the chasing fire. The runs go over plain
// hallways; what the runner meets is put in front of him through the game's own spawners and pools.
public class KittyTests
{
	// "Cozy Cottage" (or the zone of the level) on plain hallways, by default long enough not to reach the firehouse
	static RunnerSoul Start(params (string, int)[] prefs) { return Start(1000, new[] { "Hallway" }, prefs); }
	/// <summary>
	/// The hazard level picks the zone: below 4 Cozy Cottage, 4 to 7 Burning Warehouse, 8 and up
	/// Skyscraper Inferno; the length goes to levelLengths[level - 1], level 0 using index 0. Level
	/// 5, say, loads Burning Warehouse and sets levelLengths[4].
	/// </summary>
	static RunnerSoul Start(float length, string[] tiles, params (string, int)[] prefs)
	{
		Play.Start("Cozy Cottage");
		Play.Returning();
		// Written after Play.Returning, so they win over the returning save, and before LoadNow,
		// so the zone loaded next starts from them.
		foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
		int level = PlayerPrefs.GetInt("CurHazardLevel");
		PlayerLoop.LoadNow(level < 4 ? "Cozy Cottage" : level < 8 ? "Burning Warehouse" : "Skyscraper Inferno");
		WangManager.Singleton.wangTileTypes = tiles;
		HazardManager.Singleton.levelLengths[Mathf.Max(level, 1) - 1] = length;
		Play.Run(0.5f);
		return GameObject.Find("Player").GetComponent<RunnerSoul>();
	}

	static Transform Runner { get { return GameObject.Find("Player").transform; } }
	static Vector3 Ahead(float distance) { return new Vector3(0, 0, Runner.position.z + distance); }
	static int Progress(Goal goal) { return MissionManager.Singleton.GetProgressTowardGoal(goal); }
	static bool Playing(string clip) { return Runner.FindChild("Mesh").GetComponent<Animation>().IsPlaying(clip); }
	static bool Sounded(string clip) { return Play.All<AudioSource>().Any(s => s.name == "One shot audio" && s.clip.name == clip); }
	static GameObject[] Active(string pool) { return GameObject.Find(pool + " Pool").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject).ToArray(); }
	static bool Spawned(string pool, string name) { return Active(pool).Any(o => o.name == name + "(Clone)"); }

	// kitties following the runner: neither pickups nor idling
	static GameObject[] Conga() { return Active("Kitties").Where(k => !k.GetComponent<KittyPickup>().enabled && !k.GetComponent<IdlingKittyAnimation>().enabled).ToArray(); }

	static Transform Hazard(string type, float distance)
	{
		SpawnPool pool = PoolManager.Pools["Hazards"];
		// The SetParentSpawnPool message tells the hazard its pool; DontRequireReceiver keeps a
		// hazard without that handler from raising an error.
		Transform hazard = pool.Spawn(pool.prefabs[type], Ahead(distance), Quaternion.identity);
		hazard.gameObject.SendMessage("SetParentSpawnPool", "Hazards", SendMessageOptions.DontRequireReceiver);
		return hazard;
	}

	// runs into a hazard that goes back to its pool once it has hurt, so the runner's bounce does not bring him to it again
	static void HitBy(string type)
	{
		int health = UnityEngine.Object.FindObjectOfType<RunnerSoul>().CurHealth;
		Transform hazard = Hazard(type, 1.5f);
		// At most 60 frames, until the health differs from its value before; the hazard is
		// despawned whether it hurt or not.
		for (int i = 0; i < 60 && UnityEngine.Object.FindObjectOfType<RunnerSoul>().CurHealth == health; i++) PlayerLoop.Step();
		PoolManager.Pools["Hazards"].Despawn(hazard);
	}

	// waits for GameStateManager to ask for a powerup of the type, then lets a spawner in front of the runner lay it
	static PowerupPickupSpawner Powerup(PowerupPickup.PowerupType type)
	{
		// At most 61 * 60 frames for the requested type; the spawner is then built 3 ahead and
		// OnSpawned called as its pool would.
		for (int i = 0; i < 61 * 60 && GameStateManager.Singleton.ShouldSpawnPowerup != type; i++) PlayerLoop.Step();
		GameObject spawner = new GameObject("Powerup Spawner");
		spawner.transform.position = Ahead(3);
		PowerupPickupSpawner powerups = spawner.AddComponent<PowerupPickupSpawner>();
		powerups.spawnPool = "Powerups";
		powerups.OnSpawned();
		return powerups;
	}

	[Fact]
	public void RunningIntoKittiesRescuesThemIntoTheCongaLineThatTheFirehouseReelsIn()
	{
		Start(5, new[] { "Hallway" }, ("CurKittiesRescued", 3));
		KittyManager.Singleton.SpawnKittyPickup("Black Kitty", Ahead(2), Quaternion.identity);
		KittyManager.Singleton.SpawnGoldenKittyPickup(Ahead(4), Quaternion.identity);
		Play.Run(0.5f);
		Assert.Equal(4, ScoreManager.Singleton.CurKittiesRescued);
		Assert.Equal(1, ScoreManager.Singleton.CurGoldenKittiesRescued);
		Assert.Equal(new[] { 1, 1 }, new[] { Progress(Goal.CollectKitties), Progress(Goal.CollectGoldenKitties) });
		Assert.True(Spawned("Kitty Effects", "Kitty Rescue"));
		Assert.True(Sounded("Meow"));
		Play.Run(0.25f);
		GameObject[] conga = Conga();
		Assert.Equal(new[] { "Golden Kitty(Clone)", "Black Kitty(Clone)" }, conga.OrderBy(k => -k.transform.position.z).Select(k => k.name));
		Assert.All(conga, k => Assert.True(k.transform.position.z < Runner.position.z));
		Assert.All(conga, k => Assert.True(k.GetComponent<Animation>().IsPlaying("Running")));

		// Twelve tabbies 1.5 apart make 3 + 1 + 12 = 16 rescued, but only 10 of the 14 rescued in
		// this run follow in the line, while the label counts all 16.
		for (int i = 0; i < 12; i++) KittyManager.Singleton.SpawnKittyPickup("Tabby Kitty", Ahead(2 + 1.5f * i), Quaternion.identity);
		Play.Run(2.5f);
		Assert.Equal(16, ScoreManager.Singleton.CurKittiesRescued);
		Assert.Equal(10, Conga().Length);
		Assert.Equal("+16 kitties", Play.Text("UI Kitty Conga Counter Label"));

		Play.Run(5);
		Assert.Contains("Saved player finished level!", Play.Log);
		Assert.Empty(Conga());
	}

	[Fact]
	public void AHealthPickupHealsTwoOrFourAtItsTopLevelAndGoesBackToItsPool()
	{
		// From health 1 the top HealthPickupLevel heals 4 up to 5, room that
		// TakeMoreDamageAbilityLevel 3 leaves; HealDamage counts the 4 points.
		RunnerSoul soul = Start(("HealthPickupLevel", 3), ("TakeMoreDamageAbilityLevel", 3));
		soul.CurHealth = 1;
		PowerupPickupSpawner spawner = Powerup(PowerupPickup.PowerupType.Health);
		GameObject pickup = spawner.SpawnedObject;
		Assert.Equal("Health Pickup(Clone)", pickup.name);
		Assert.Equal(PowerupPickup.PowerupType.Invalid, GameStateManager.Singleton.ShouldSpawnPowerup);
		Play.Run(0.5f);
		Assert.Equal(5, soul.CurHealth);
		Assert.Equal(4, Progress(Goal.HealDamage));
		Assert.False(pickup.activeSelf);
		Assert.Null(spawner.SpawnedObject);
		Assert.True(Spawned("Effects", "Powerup Sparkle"));
		Assert.True(Sounded("Health Pickup Collected"));
	}

	[Fact]
	public void InvulnerabilityIgnoresDamageWithItsMusicAndBlinksBeforeItRunsOut()
	{
		RunnerSoul soul = Start(("InvulnPickupLevel", 2));
		Powerup(PowerupPickup.PowerupType.Invuln);
		Play.Run(0.5f);
		Assert.True(soul.HasInvuln);
		ParticleSystem streamer = Runner.FindChild("Red Streamer").GetComponent<ParticleSystem>();
		Assert.True(streamer.isPlaying && streamer.enableEmission);
		Hazard("Fire", 1.5f);
		Play.Run(1.5f);
		Assert.Equal(2, soul.CurHealth);
		Assert.Equal(1, Progress(Goal.TakeDamageWhileInvuln));
		Assert.Equal("Jones Invulnerable", MusicManager.Singleton.audioSourceComp.clip.name);

		var layers = new HashSet<int>();
		// Over 5 seconds the streamer's layer takes only 0 and Hidden: the blinking switches
		// layers. Four more seconds end invulnerability, emission and its music.
		for (int i = 0; i < 60 * 5; i++) { PlayerLoop.Step(); layers.Add(streamer.gameObject.layer); }
		Assert.Equal(new[] { 0, LayerMask.NameToLayer("Hidden") }, layers.OrderBy(l => l));
		Play.Run(4);
		Assert.False(soul.HasInvuln);
		Assert.False(streamer.enableEmission);
		Assert.Equal("Ready Fire Go", MusicManager.Singleton.audioSourceComp.clip.name);
	}

	[Fact]
	public void TheKittyMagnetPullsInKittiesOffThePath()
	{
		Start(("KittyMagnetPickupLevel", 2));
		Powerup(PowerupPickup.PowerupType.KittyMagnet);
		Play.Run(0.5f);
		Assert.True(UnityEngine.Object.FindObjectOfType<RunnerSoul>().HasKittyMagnet);
		KittyManager.Singleton.SpawnKittyPickup("White Kitty", Ahead(6) + new Vector3(1.5f, 3, 0), Quaternion.identity);
		Play.Run(1);
		Assert.Equal(1, ScoreManager.Singleton.CurKittiesRescued);
		Assert.Equal(1, Progress(Goal.CollectKittiesViaMagnet));
	}

	[Fact]
	public void AnObstacleHurtsKnocksBackAndSparesTheRunnerForASecond()
	{
		RunnerSoul soul = Start(("TakeMoreDamageAbilityLevel", 3));
		// The three stand 0.3 apart; only the wall counts, since bush and fire are reached within
		// the second the runner is spared.
		Hazard("Wall", 1.5f);
		Hazard("Bush", 1.8f);
		Hazard("Fire", 2.1f);
		Play.Run(0.25f);
		Assert.Equal(5, soul.CurHealth);
		Assert.Equal(new[] { 1, 0, 0 }, new[] { Progress(Goal.HitWall), Progress(Goal.Stumble), Progress(Goal.GetBurned) });
		Assert.True(Playing("Pained Rebound"));
		Assert.True(soul.GetComponent<CharacterController>().velocity.z < 0);
	}

	// an obstacle well ahead: runs until it is the given time ahead of the runner, presses the button, runs on for a
	// second and lets the obstacle go back to its pool
	static void PressBefore(string type, float seconds, string button)
	{
		Transform obstacle = Hazard(type, 12);
		CharacterController body = Runner.GetComponent<CharacterController>();
		while ((obstacle.position.z - 0.6f - Runner.position.z) / body.velocity.z > seconds) PlayerLoop.Step();
		Commands.Execute("press " + button);
		Play.Run(1);
		PoolManager.Pools["Hazards"].Despawn(obstacle);
	}

	[Fact]
	public void LogsCountAJumpOverOneALandingOnItsTopASlideUnderTheRaisedOneAndAStumble()
	{
		Start(("TakeMoreDamageAbilityLevel", 3));
		Goal[] goals = { Goal.JumpLog, Goal.TouchLog, Goal.SlideUnderLog, Goal.Stumble };
		// Pressing 0.2 seconds before clears the log; 0.42 seconds is too early, so the runner
		// lands on it, counting TouchLog and a stumble.
		PressBefore("Log", 0.2f, "BUTTON_A");
		Assert.Equal(new[] { 1, 0, 0, 0 }, goals.Select(Progress));
		PressBefore("Log", 0.42f, "BUTTON_A");
		Assert.Equal(new[] { 1, 1, 0, 1 }, goals.Select(Progress));
		PressBefore("Raised Log", 0.1f, "BUTTON_X");
		Assert.Equal(new[] { 1, 1, 1, 1 }, goals.Select(Progress));
		HitBy("Log");
		Assert.Equal(new[] { 1, 1, 1, 2 }, goals.Select(Progress));
	}

	[Fact]
	public void SlidingSmashesFireAndBushesThatGoBackToTheirPoolOrAreDestroyed()
	{
		RunnerSoul soul = Start();
		Commands.Execute("press BUTTON_X");
		Transform fire = Hazard("Fire", 2);
		Play.Run(0.3f);
		Assert.False(fire.gameObject.activeSelf);
		Assert.Equal(1, Progress(Goal.SmashFire));
		Assert.True(Spawned("Effects", "Punch Through Fire"));
		Assert.True(Sounded("Fire Smash"));

		Commands.Execute("press BUTTON_X");
		// Instantiated directly rather than from the pool, so smashing destroys it; Assert.False
		// relies on a destroyed UnityEngine.Object converting to false. Health stays 2 through
		// both smashes.
		GameObject bush = (GameObject)UnityEngine.Object.Instantiate(PoolManager.Pools["Hazards"].prefabs["Bush"].gameObject, Ahead(2), Quaternion.identity);
		bush.SetActive(true);
		Play.Run(0.3f);
		Assert.False(bush);
		Assert.Equal(1, Progress(Goal.BreakBushes));
		Assert.Equal(2, soul.CurHealth);
	}

	[Fact]
	public void TheDeadlyFireClosesInAtOneHealthFallsBackAboveAndRushesInAtNone()
	{
		// One log hit leaves health 1 and the root closes in to local z -8; 4 seconds later health
		// is 2 again, a second after that the fire falls back to between -25 and -9, and 1.5
		// seconds more hide the root.
		RunnerSoul soul = Start(("RegenerationAbilityLevel", 3));
		HitBy("Log");
		Play.Run(1.5f);
		Transform root = GameObject.Find("Deadly Fire(Clone)").transform.FindChild("Root");
		Assert.Equal(-8f, root.localPosition.z, 1);
		Play.Run(4);
		Assert.Equal(2, soul.CurHealth);
		Play.Run(1);
		Assert.InRange(root.localPosition.z, -25f, -9f);
		Play.Run(1.5f);
		Assert.False(root.gameObject.activeInHierarchy);

		HitBy("Log");
		Play.Run(1.5f);
		HitBy("Log");
		Play.Run(1.5f);
		Assert.Equal(0, soul.CurHealth);
		Assert.Equal(0f, GameObject.Find("Deadly Fire(Clone)").transform.FindChild("Root").localPosition.z, 2);
	}

	[Fact]
	public void HealthComesBackFromOneAtTheRegenerationPace()
	{
		// Health stays 1 for 7.8 seconds after the hit and is 2 by 8.1, so the regeneration step
		// falls between; 9 more seconds add nothing above 2.
		RunnerSoul soul = Start(("RegenerationAbilityLevel", 2));
		HitBy("Bush");
		Assert.Equal(1, soul.CurHealth);
		Play.Run(7.8f);
		Assert.Equal(1, soul.CurHealth);
		Play.Run(0.3f);
		Assert.Equal(2, soul.CurHealth);
		Assert.Equal(1, Progress(Goal.EscapeFire));
		Play.Run(9);
		Assert.Equal(2, soul.CurHealth);
	}

	[Fact]
	public void TheDamageMonitorHurtsARunnerStoppedByAWallAndThrowsHimOver()
	{
		RunnerSoul soul = Start();
		soul.GetComponent<RunnerDamageMonitor>().enabled = true;
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(4, 1, 1);
		wall.transform.position = Ahead(3) + new Vector3(0, 0.5f, 0);
		Play.Run(0.5f);
		// Being stopped costs a point and counts a stumble; within a second the runner is thrown
		// to the wall's far side.
		Assert.Equal(1, soul.CurHealth);
		Assert.Equal(1, Progress(Goal.Stumble));
		Play.Run(1);
		Assert.True(Runner.position.z > wall.transform.position.z);

		// a runner it knocks down for good comes to rest and is not hurt again for lying still
		wall.transform.position = Ahead(3) + new Vector3(0, 0.5f, 0);
		Play.Run(2);
		Assert.Equal(0, soul.CurHealth);
		int stumbles = Progress(Goal.Stumble);
		Play.Run(3);
		Assert.Equal(stumbles, Progress(Goal.Stumble));
	}

	[Fact]
	public void IdlingKittiesComeFromTheirHazardLevelOnAndActOnTheirSpawnersMessages()
	{
		Start(("CurHazardLevel", 4));
		SpawnPool tiles = PoolManager.Pools["Wang Tiles"];
		Transform tile = tiles.Spawn(tiles.prefabs["Kitty Hallway"], new Vector3(50, 0, 0), Quaternion.identity);
		Assert.Null(tile.FindChild("Idling Golden Kitty").GetComponent<HazardGatedIdlingKittySpawner>().SpawnedObject);
		HazardGatedIdlingKittySpawner spawner = tile.FindChild("Idling Kitty").GetComponent<HazardGatedIdlingKittySpawner>();
		Animation kitty = spawner.SpawnedObject.GetComponent<Animation>();
		Assert.True(kitty.IsPlaying("Idle 1") || kitty.IsPlaying("Idle 2"));
		spawner.SendMessage("KittyExpectant");
		Play.Run(0.3f);
		Assert.True(kitty.IsPlaying("Expectant"));
		spawner.SendMessage("KittyCelebration");
		Play.Run(0.3f);
		Assert.True(kitty.IsPlaying("Celebration"));
		Assert.True(Spawned("Kitty Effects", "Kitty Celebration"));
		spawner.SendMessage("KittySad");
		Play.Run(0.3f);
		Assert.True(kitty.IsPlaying("Sad"));
		Assert.True(Sounded("Sad Meow"));
		tiles.Despawn(tile);
		Assert.False(kitty.gameObject.activeSelf);
	}

	[Fact]
	public void AtNoHealthTheRunnerIsBouncedBackDiesAndLosesALife()
	{
		RunnerSoul soul = Start();
		HitBy("Log");
		Play.Run(1.5f);
		// Finding the deleted mission index again after the fatal hit shows the death writes the
		// missions back.
		PlayerPrefs.DeleteKey("Cur First Mission Index");
		HitBy("Fire Wall");
		Assert.Equal(0, soul.CurHealth);
		Assert.True(Playing("Dead"));
		Assert.True(soul.GetComponent<CharacterController>().velocity.z < 0);
		Assert.Equal(2, PlayerPrefs.GetInt("NumLives"));
		Assert.True(PlayerPrefs.HasKey("Cur First Mission Index"));
	}

	[Fact]
	public void ARunnerWhoJumpsEveryHazardReachesTheFirehouseUnhurt()
	{
		RunnerSoul soul = Start(30, new[] { "Burning Hallway" }, ("CurHazardLevel", 8));
		CharacterController body = soul.GetComponent<CharacterController>();
		int jumps = 0, lastJump = 0;
		for (int frame = 0; frame < 40 * 60 && !Play.Log.Contains("Saved player finished level!"); frame++)
		{
			// a hazard reached in 0.1 to 0.25 s: jump now
			float z = Runner.position.z + 0.6f, speed = Mathf.Max(body.velocity.z, 1);
			// A loop pass that presses does not call PlayerLoop.Step; presses are at least 20
			// frames apart and only from the ground. Speed is floored at 1 so a stopped runner
			// does not divide by zero; a hazard 2 units past the front at speed 10 is 0.2 seconds
			// off and triggers a jump.
			if (soul.IsGrounded && frame > lastJump + 20 && Active("Hazards").Any(h => (h.transform.position.z - z) / speed is > 0.1f and < 0.25f))
			{
				Commands.Execute("press BUTTON_A");
				lastJump = frame;
				jumps++;
			}
			else PlayerLoop.Step();
		}
		Assert.Contains("Saved player finished level!", Play.Log);
		Assert.InRange(jumps, 2, 100);
		// Full health of 2 at the end means no hazard landed.
		Assert.Equal(2, soul.CurHealth);
	}

	// the rules

	[Fact]
	public void KittyTypesStaySpreadOutAndAGoldenOneComesWhenAskedFor()
	{
		Start();
		var counts = Enumerable.Range(0, 60).Select(i => KittyManager.Singleton.SpawnRandomKittyPickup(new Vector3(50, 0, i), Quaternion.identity).name)
			.GroupBy(n => n).Select(g => g.Count()).ToArray();
		Assert.Equal(3, counts.Length);
		Assert.InRange(counts.Max() - counts.Min(), 0, 4);

		// a golden kitty once GameStateManager asks for one, within 45 s
		for (int i = 0; i < 45 * 60 && !GameStateManager.Singleton.ShouldSpawnGoldenKitty; i++) PlayerLoop.Step();
		Assert.Equal("Golden Kitty(Clone)", KittyManager.Singleton.SpawnRandomKittyPickup(new Vector3(50, 0, 0), Quaternion.identity).name);
		Assert.False(GameStateManager.Singleton.ShouldSpawnGoldenKitty);
	}

	[Fact]
	public void ALineSpawnerFillsTheSlotsOfEachDivisionEvenlyAlongItsLength()
	{
		Start();
		GameObject line = new GameObject("Kitty Line");
		line.transform.position = new Vector3(50, 0, 0);
		LinearRandomKittyPickupSpawner spawner = line.AddComponent<LinearRandomKittyPickupSpawner>();
		spawner.spawnerLength = 12;
		spawner.divSpawnMins[4] = spawner.divSpawnMaxs[4] = 5;
		spawner.divSpawnMaxs[1] = spawner.divSpawnMins[1] = 3;
		spawner.OnSpawned();
		Assert.Equal(new[] { -4f, -2f, -2f, 0f, 2f, 2f, 4f }, Active("Kitties").Select(k => k.transform.position.z).OrderBy(z => z).Select(z => (float)Math.Round(z, 3)));
		Assert.Contains("was asked to spawn more objects in div index 1 than is possible. Clamping.", Play.Log);
		spawner.OnDespawned();
		Assert.Empty(Active("Kitties"));
	}

	[Theory]
	[InlineData(1, new[] { "Fire", "Bush" })]
	[InlineData(5, new[] { "Fire", "Bush", "Log", "Raised Log", "Wall" })]
	[InlineData(8, new[] { "Fire", "Log", "Fire Wall", "Raised Log", "Wall" })]
	public void AHazardSpawnerPicksFromItsLevelsTierOrFurniture(int level, string[] tier)
	{
		Start(("CurHazardLevel", level));
		SpawnPool tiles = PoolManager.Pools["Wang Tiles"];
		var hazards = new HashSet<string>();
		var fillers = new HashSet<string>();
		for (int i = 0; i < 100; i++)
		{
			Transform tile = tiles.Spawn(tiles.prefabs["Burning Hallway"], new Vector3(50, 0, 0), Quaternion.identity);
			hazards.UnionWith(Active("Hazards").Select(h => h.name.Replace("(Clone)", "")));
			fillers.UnionWith(Active("Fillers").Select(h => h.name.Replace("(Clone)", "")));
			tiles.Despawn(tile);
		}
		Assert.NotEmpty(hazards);
		Assert.Subset(new HashSet<string>(tier), hazards);
		Assert.Subset(new HashSet<string> { "Chair", "Table" }, fillers);
	}

	[Theory]
	[InlineData(0, 150, 151)]
	[InlineData(1, 5, 120)]
	[InlineData(2, 1, 60)]
	public void PowerupsComeSoonerAsTheirPickupLevelRises(int level, float earliest, float latest)
	{
		Start(("InvulnPickupLevel", level));
		float start = Time.time;
		while (GameStateManager.Singleton.ShouldSpawnPowerup == PowerupPickup.PowerupType.Invalid && Time.time - start < 150) PlayerLoop.Step();
		Assert.InRange(Time.time - start, earliest - 0.5f, latest);
		Assert.Equal(level == 0 ? PowerupPickup.PowerupType.Invalid : PowerupPickup.PowerupType.Invuln, GameStateManager.Singleton.ShouldSpawnPowerup);
	}

	[Fact]
	public void HealthNeverGoesBelowNoneAndTheRunnerDiesOnce()
	{
		RunnerSoul soul = Start();
		soul.CurHealth = 1;
		// From health 1 one log kills; a log placed right at the runner and a direct -1 change
		// nothing: health reads 0 and only one life is lost, 3 to 2.
		HitBy("Log");
		Play.Run(1.5f);
		Hazard("Log", 0);
		Play.Run(1.5f);
		soul.CurHealth = -1;
		Assert.Equal(0, soul.CurHealth);
		Assert.Equal(2, PlayerPrefs.GetInt("NumLives"));
	}
}
