/*
 * Plays a runner game's zones end to end under xUnit: each test loads a scene, steps the game
 * loop, sends input as text commands, and checks the runner, its tiles, UI text captured from the
 * log, and PlayerPrefs. Start writes fixed prefs before the scene loads and sets a single tile
 * type afterwards, so most runs begin from the same state. The static helpers look objects up
 * again on every call, so they still work after a test reloads the scene. Tests that call
 * Play.Start directly skip the tutorial and reward prefs that Start writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Border = WangManager.LeftRightBorderTypes;

public class ZoneTests
{
	// a zone of flat hallways started by a player who has seen the hub's tutorial prompt and today's reward, with these prefs
	static Transform Start(string scene, params (string, int)[] prefs)
	{
		// The prefs are written after Play.Start but before PlayerLoop.LoadNow, so the loaded
		// scene already sees them; tile types are set only after loading, and the mission test
		// sets them again after its own reload.
		Play.Start(scene);
		PlayerPrefs.SetInt("IsTimeForTutorial", 0);
		PlayerPrefs.SetString("LastDailyRewardsTime", DateTime.Now.ToBinary().ToString());
		// Caller pairs are written after the fixed prefs, in order, so a repeated key keeps its
		// last value.
		foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
		PlayerLoop.LoadNow(scene);
		WangManager.Singleton.wangTileTypes = new[] { "Hallway" };
		return GameObject.Find("Player").transform;
	}

	/// <summary>
	/// FindObjectOfType runs on each access, so these reach the runner of the currently loaded
	/// scene.
	/// </summary>
	static SideScrollingRunnerMovement Runner { get { return UnityEngine.Object.FindObjectOfType<SideScrollingRunnerMovement>(); } }
	static Animation Mesh { get { return Runner.transform.FindChild("Mesh").GetComponent<Animation>(); } }
	static int AirCharges { get { return MissionManager.Singleton.GetProgressTowardGoal(MissionManager.GoalType.AirCharge); } }

	// how many times the runner leaves the ground in the given frames while the button is held
	static int JumpsWhileHolding(string button, int frames)
	{
		// Grounded is sampled before each step and compared after it, so a take-off counts only on
		// the step where the runner leaves the ground; staying airborne or landing adds nothing.
		Commands.Execute("hold " + button);
		int jumps = 0;
		for (int frame = 0; frame < frames; frame++)
		{
			bool grounded = Runner.IsGrounded();
			PlayerLoop.Step();
			if (grounded && !Runner.IsGrounded()) jumps++;
		}
		Commands.Execute("release " + button);
		return jumps;
	}

	static string Show()
	{
		// Only the log text written after this point is returned, so labels printed by an earlier
		// "show" cannot match.
		int from = Play.Log.Length;
		Commands.Execute("show");
		return Play.Log.Substring(from);
	}

	// the active tiles, along the run
	static WangTile[] Tiles() { return UnityEngine.Object.FindObjectsOfType(typeof(WangTile)).Cast<WangTile>().OrderBy(t => t.transform.position.z).ToArray(); }

	// what each tile laid while running for the given time was, in order (pooled tiles are reused: they are noted as laid)
	static List<(string name, Border left, Border right, Vector3 at, float length)> Laid(float seconds)
	{
		var laid = new List<(string name, Border left, Border right, Vector3 at, float length)>();
		// Runs seconds * 60 steps, so Laid(10) takes 600 steps.
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			PlayerLoop.Step();
			WangTile[] tiles = Tiles();
			// After every step there must be at least one active tile and at most three.
			Assert.InRange(tiles.Length, 1, 3);
			foreach (WangTile t in tiles)
				if (!laid.Any(l => l.at == t.transform.position)) laid.Add((t.name, t.leftBorder, t.rightBorder, t.transform.position, t.tileLength));
		}
		return laid;
	}

	[Fact]
	public void TheRunnerLandsRunsFasterAsTheLevelGoesOnAndTheCameraFollows()
	{
		Transform player = Start("Cozy Cottage");
		Transform camera = Camera.main.transform;
		Play.Run(0.5f);
		Assert.True(Runner.IsGrounded());
		// After half a second the runner has settled on the floor, with its y between 0.475 and
		// 0.485.
		Assert.InRange(player.position.y, 0.475f, 0.485f);
		Assert.True(Mesh.IsPlaying("Running"));
		float z = player.position.z;
		Play.Run(1f);
		// Distance covered in one second is 8 to 8.5 here and 10.5 to 11 after 25 more seconds,
		// which shows the speed rising.
		Assert.InRange(player.position.z - z, 8f, 8.5f);
		Play.Run(25f);
		z = player.position.z;
		Play.Run(1f);
		Assert.InRange(player.position.z - z, 10.5f, 11f);
		Assert.Equal(0f, player.position.x, 2);
		// The camera stays level with the runner along z, 12 to the side in x and 1.5 above it.
		Assert.InRange(camera.position.z - player.position.z, -0.5f, 0.5f);
		Assert.Equal(12f, camera.position.x - player.position.x, 1);
		Assert.Equal(1.5f, camera.position.y - player.position.y, 1);
	}

	[Fact]
	public void TilesComeAheadAndGoBehindThenTheFirehouseAndTheChoiceHallway()
	{
		Play.Start("Cozy Cottage");
		WangManager.Singleton.wangTileTypes = new[] { "Hallway", "Stairs Up", "Stairs Down" };
		// Index 0 is hazard level 1; a length of 5 lets the firehouse arrive within Laid's ten
		// seconds.
		HazardManager.Singleton.levelLengths[0] = 5;
		Play.Run(0.2f);
		Assert.Contains("label Hazard Label: HAZARD LEVEL 1", Show());
		Transform door = GameObject.Find("Fire Door(Clone)").transform.FindChild("Mesh");
		// The fire door mesh starts raised to local y 4 and has come down to 0 after 1.5 more
		// seconds.
		Assert.Equal(4f, door.localPosition.y);
		Play.Run(1.5f);
		Assert.Equal(0f, door.localPosition.y, 2);

		var laid = Laid(10);
		Assert.Equal("First Tile(Clone)", laid[0].name);
		Assert.False(GameObject.Find("Hazard Sign"));
		Assert.Equal(new[] { "Firehouse(Clone)", "Choice Hallway(Clone)" }, laid.Skip(laid.Count - 2).Select(t => t.name));
		for (int i = 1; i < laid.Count; i++)
			Assert.Equal(laid[i - 1].at.z + (laid[i - 1].length + laid[i].length) / 2, laid[i].at.z, 3);
	}

	[Fact]
	public void JumpLeavesTheGroundAndLandsAndHoldingItJumpsAgain()
	{
		Transform player = Start("Cozy Cottage");
		Play.Run(0.5f);
		Commands.Execute("press BUTTON_A");
		Play.Run(0.1f);
		Assert.False(Runner.IsGrounded());
		Assert.True(Mesh.IsPlaying("Jump"));
		Assert.True(player.position.y > 1.5f);
		Play.Run(0.5f);
		Assert.True(Runner.IsGrounded());
		Assert.True(Mesh.IsPlaying("Land"));

		// The on-screen jump button starts a jump just like BUTTON_A.
		Commands.Execute("click UI Jump Button");
		Play.Run(0.1f);
		Assert.True(Runner.IsJumping());
		Play.Run(0.5f);

		Assert.Equal(3, JumpsWhileHolding("SIMULATED_SWIPE_UP", 90));
	}

	[Fact]
	public void SlideShrinksTheBodyAndStandsUpAgainButNotIntoAJumpWithoutTheUpgrade()
	{
		Transform player = Start("Cozy Cottage");
		CharacterController body = player.GetComponent<CharacterController>();
		Play.Run(0.5f);
		Commands.Execute("press BUTTON_X");
		Play.Run(0.1f);
		Assert.True(Runner.IsSliding());
		// Sliding shrinks the controller height to 0.7 from the standing 0.95, while forward speed
		// stays at 12.
		Assert.Equal(0.7f, body.height);
		Assert.True(Mesh.IsPlaying("Sliding Intro") || Mesh.IsPlaying("Sliding Loop"));
		Assert.Equal(12f, body.velocity.z, 1);
		// A jump pressed 0.05 seconds into the slide leaves the runner sliding and not jumping,
		// since no jump upgrade pref is set.
		Commands.Execute("press BUTTON_A");
		Play.Run(0.05f);
		Assert.True(Runner.IsSliding());
		Assert.False(Runner.IsJumping());
		Play.Run(0.45f);
		Assert.False(Runner.IsSliding());
		Assert.Equal(0.95f, body.height);
		Assert.True(Mesh.IsPlaying("Sliding Outro"));
	}

	[Fact]
	public void UpgradesSetTheRunnerUpAndTheBoostsAreUsedUp()
	{
		Start("Burning Warehouse", ("CurHazardLevel", 4), ("TakeMoreDamageAbilityLevel", 2), ("RegenerationAbilityLevel", 2),
			("ExtraHealthBoostLevel", 1), ("KittyMagnetBoostLevel", 1), ("InvulnBoostLevel", 2));
		Play.Run(0.1f);
		RunnerSoul soul = Runner.GetComponent<RunnerSoul>();
		Assert.Equal(5, soul.MaxHealth);
		Assert.Equal(5, soul.CurHealth);
		Assert.Equal(8f, soul.TimeToRegenHealth);
		Assert.Equal(2, soul.HealthToRegenTo);
		Assert.True(soul.HasKittyMagnet);
		Assert.True(soul.HasInvuln);
		// The boost levels read 0 once the run has started, while the ability level stays at 2.
		Assert.Equal(new[] { 0, 0, 0 }, new[] { "ExtraHealthBoostLevel", "KittyMagnetBoostLevel", "InvulnBoostLevel" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(2, PlayerPrefs.GetInt("TakeMoreDamageAbilityLevel"));
	}

	[Fact]
	public void TheFirehouseEndsTheZonePaysOutRaisesTheHazardAndUpdatesTheMissions()
	{
		// With 5 kitties and 1 golden kitty rescued, the saved credits must read 10 and 2 once the
		// firehouse is reached.
		Start("Cozy Cottage", ("CurKittiesRescued", 5), ("CurGoldenKittiesRescued", 1));
		HazardManager.Singleton.levelLengths[0] = 3;
		Play.Run(5);
		Assert.True(Mesh.IsPlaying("Dive Into Firehouse"));
		Assert.Contains("Saved player finished level!", Play.Log);
		Assert.Equal(2, PlayerPrefs.GetInt("CurHazardLevel"));
		Assert.Equal(10, PlayerPrefs.GetInt("CurKittyCredit"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		Play.Run(7);
		string shown = Show();
		Assert.Contains("label Title: HAZARD 1 COMPLETED", shown);
		Assert.Contains("with 5 kitties and [FFE255]1 golden kitties!", shown);
		Assert.Contains("label K Earned: 10[FFFFFF]k[-]", shown);

		Commands.Execute("click Continue Button");
		Play.Run(5);
		// The golden credit goes from 2 to 4 during the mission screen that follows Continue.
		Assert.Equal(4, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		shown = Show();
		Assert.DoesNotContain("It Begins", shown);
		Assert.Contains("label Name: Must Go Faster", shown);

		Commands.Execute("click Continue Button");
		Play.Run(1);
		Commands.Execute("click Continue Button");
		Play.Run(2);
		Assert.Contains("label UI Run Button", Show());
		Commands.Execute("press BUTTON_A");
		Play.Run(3);
		// Pressing A on the run button reloads Cozy Cottage, now at hazard level 2.
		Assert.Contains("Loading level 'Cozy Cottage'", Play.Log);
		Assert.Contains("label Hazard Label: HAZARD LEVEL 2", Show());
	}

	// mission 6, "The New Hope": reach the firehouse on level 2; mission 0, "It Begins", on level 1, in the second slot
	[Fact]
	public void BeatingALevelCountsTheLevelBeatenTowardTheMission()
	{
		Start("Cozy Cottage", ("Cur First Mission Index", 6), ("Cur Second Mission Index", 0));
		HazardManager.Singleton.levelLengths[0] = 3;
		Play.Run(12);
		Commands.Execute("click Continue Button");
		Play.Run(5);
		string shown = Show();
		Assert.Contains("label Name: The New Hope", shown);
		Assert.Contains("label Progress: 1/2", shown);
		// the second slot's "It Begins" takes the same progress
		Assert.Equal('1', PlayerPrefs.GetString("Mission Complete States")[0]);

		// The golden credit is saved first so the second run's reward can be checked as a
		// difference of 2.
		int gk = PlayerPrefs.GetInt("CurGoldenKittyCredit");
		// Reloading the scene directly keeps the prefs from the first run; the tile types must be
		// set again after the load.
		PlayerLoop.LoadNow("Cozy Cottage");
		WangManager.Singleton.wangTileTypes = new[] { "Hallway" };
		// Index 1 is used because the hazard level is now 2.
		HazardManager.Singleton.levelLengths[1] = 3;
		Play.Run(14);
		Commands.Execute("click Continue Button");
		Play.Run(2);
		Assert.Contains("label Progress: 2/2", Show());
		Assert.Equal(gk + 2, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		// Index 6 of the state string belongs to mission 6, as index 0 belongs to mission 0.
		Assert.Equal('1', PlayerPrefs.GetString("Mission Complete States")[6]);
	}

	[Fact]
	public void TheTutorialZoneEndsWithTheEndOfTutorialSequence()
	{
		Play.Start("Tutorial Zone");
		HazardManager.Singleton.levelLengths[0] = 3;
		Play.Run(8);
		Assert.Contains("TUTORIAL COMPLETE!", Show());
		// The tutorial zone pays 150 kitty credit, and continuing clears the tutorial flag and
		// sets hazard level 1.
		Assert.Equal(150, PlayerPrefs.GetInt("CurKittyCredit"));
		Commands.Execute("click Continue Button");
		Play.Run(2);
		Assert.Equal(0, PlayerPrefs.GetInt("IsTimeForTutorial"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurHazardLevel"));
		Assert.Contains("Saved tutorial completed!\nWii U Save!", Play.Log);
	}

	[Theory]
	[InlineData(3, "Ready Fire Go")]
	[InlineData(4, "Kitties Underground")]
	[InlineData(7, "Kitties Underground")]
	[InlineData(8, "Kitties On Burning Rooftops")]
	public void AZonePlaysTheTrackOfItsHazardLevel(int level, string track)
	{
		// Levels below 4 use Cozy Cottage, 4 to 7 Burning Warehouse, and 8 or more Skyscraper
		// Inferno; so level 7 plays in Burning Warehouse with "Kitties Underground".
		Start(level < 4 ? "Cozy Cottage" : level < 8 ? "Burning Warehouse" : "Skyscraper Inferno", ("CurHazardLevel", level));
		Play.Run(0.1f);
		AudioSource music = MusicManager.Singleton.audioSourceComp;
		Assert.Equal(track, music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void GroundedComesOnlyFromTheLastMove()
	{
		Transform player = Start("Cozy Cottage");
		Play.Run(0.5f);
		// Lifting the transform by hand does not change IsGrounded until the next step, when both
		// the runner and RunnerSoul report airborne.
		player.position += new Vector3(0, 1, 0);
		Assert.True(Runner.IsGrounded());
		PlayerLoop.Step();
		Assert.False(Runner.IsGrounded());
		Assert.False(Runner.GetComponent<RunnerSoul>().IsGrounded);
		Play.Run(0.3f);
		Assert.True(Runner.IsGrounded());
		// The runner falls back to the floor height of 0.475.
		Assert.Equal(0.475f, player.position.y, 3);
	}

	[Fact]
	public void AJumpPressedJustBeforeLandingIsKeptButNotOneMadeEarlierAndJumpsWaitTheirRepeatTime()
	{
		Start("Cozy Cottage");
		Play.Run(0.5f);
		Commands.Execute("press BUTTON_A");
		Play.Run(0.3f);
		// This press comes 0.3 seconds into the first jump, too early to be kept, so the runner
		// lands and stays grounded.
		Commands.Execute("press BUTTON_A");
		Play.Run(0.4f);
		Assert.True(Runner.IsGrounded());
		Commands.Execute("press BUTTON_A");
		Play.Run(0.4f);
		// This press comes 0.4 seconds into the jump, just before landing, so a new jump follows.
		Commands.Execute("press BUTTON_A");
		Play.Run(0.1f);
		Assert.True(Runner.IsJumping());

		// A jump height of 0.05 makes each jump brief, so the count over 60 held steps (5) is set
		// by the repeat time.
		Runner.jumpHeight = 0.05f;
		Play.Run(0.5f);
		Assert.Equal(5, JumpsWhileHolding("BUTTON_A", 60));
	}

	[Fact]
	public void AtTheTopJumpTierEachJumpCountsOnceTowardSuperJumpsAndAPressInTheAirNone()
	{
		// Level 2 is the top jump tier; one jump followed by a press in the air adds exactly 1
		// super jump.
		Start("Cozy Cottage", ("ChargeJumpAbilityLevel", 2));
		Play.Run(0.5f);
		Commands.Execute("press BUTTON_A");
		Play.Run(0.3f);
		Assert.True(Runner.IsJumping());
		Commands.Execute("press BUTTON_A");
		Play.Run(0.1f);
		Assert.Equal(1, MissionManager.Singleton.GetProgressTowardGoal(MissionManager.GoalType.SuperJump));
	}

	[Fact]
	public void ASlideLastsWhileTheHeadSpaceIsBlocked()
	{
		Transform player = Start("Cozy Cottage");
		Play.Run(0.5f);
		GameObject beam = new GameObject("Beam");
		beam.AddComponent<BoxCollider>().size = new Vector3(4, 1, 10);
		// The beam is centred seven units ahead and ten long, so it covers z from +2 to +12 above
		// the runner's path.
		beam.transform.position = new Vector3(0, 1.3f, player.position.z + 7);
		Commands.Execute("press BUTTON_X");
		Play.Run(0.8f);
		Assert.True(Runner.IsSliding());
		Assert.False(Runner.IsHeadSpaceClear());
		Play.Run(0.5f);
		Assert.False(Runner.IsSliding());
		// The slide ends only once the runner is past z+5 from the beam's centre, which is the
		// beam's far end.
		Assert.True(player.position.z > beam.transform.position.z + 5);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 1)]
	[InlineData(2, 2)]
	public void AirChargesNeedTheUpgradeAndChainOnlyAtItsSecondLevel(int level, int charges)
	{
		Start("Cozy Cottage", ("AirChargeAbilityLevel", level));
		// A jump height of 4 keeps the runner in the air through the slide and the stick press,
		// and a slide length of 0.05 lets the slide end quickly.
		Runner.jumpHeight = 4;
		Runner.slideLength = 0.05f;
		Play.Run(0.5f);
		Commands.Execute("press BUTTON_A");
		Play.Run(0.25f);
		Commands.Execute("press BUTTON_X");
		Play.Run(0.2f);
		Commands.Execute("press STICK_L_DOWN");
		Play.Run(0.05f);
		Assert.False(Runner.IsGrounded());
		Assert.Equal(charges, AirCharges);
	}

	[Fact]
	public void EachTileLaidMatchesTheBorderOfTheOneBefore()
	{
		Play.Start("Cozy Cottage");
		WangManager.Singleton.wangTileTypes = new[] { "Hallway", "Stairs Up", "Stairs Down" };
		// In 36 seconds the default level length has been reached, so the firehouse and the choice
		// hallway are the last two tiles.
		var laid = Laid(36);
		Assert.Equal(new[] { "Firehouse(Clone)", "Choice Hallway(Clone)" }, laid.Skip(laid.Count - 2).Select(t => t.name));
		// The loop stops before the last two tiles; each earlier tile's left border equals the
		// previous tile's right border, and each of them stays at height 0.
		for (int i = 1; i < laid.Count - 2; i++)
		{
			Assert.Equal(laid[i - 1].right, laid[i].left);
			Assert.Equal(0f, laid[i].at.y);
		}
		// The firehouse sits 0.3 higher only when the tile before it ends with a TopOpen border.
		Assert.Equal(laid[laid.Count - 3].right == Border.TopOpen ? 0.3f : 0f, laid[laid.Count - 2].at.y, 3);
	}
}
