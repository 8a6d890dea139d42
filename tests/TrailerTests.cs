/*
 * Checks the trailer scene's cinematic against a clock that counts stepped time since the scene
 * started. Start resets that clock and finds the player. Until steps single frames until a
 * condition holds, and Run advances whole spans; both keep the clock in step with the player loop.
 * Tests compare the clock, or differences of it, with windows around expected times: camera cuts,
 * the text screen, slow motion, the fire door and the runner's jump.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrailerTests
{
	/// <summary>
	/// Seconds of stepped time since Start. The loop is advanced only through Until and Run here,
	/// so the asserted times stay in step.
	/// </summary>
	static float clock;
	static Transform player;

	static void Start()
	{
		Play.Start("Trailer");
		clock = 0;
		player = GameObject.Find("Player").transform;
	}

	// runs frames until the condition holds; the time since the start
	static float Until(Func<bool> condition)
	{
		while (!condition())
		{
			PlayerLoop.Step();
			clock += PlayerLoop.FrameTime;
			// The 30 s cap turns a condition that never holds into a failure instead of an endless
			// loop.
			Assert.True(clock < 30, "never happened");
		}
		return clock;
	}

	static void Run(float seconds)
	{
		Play.Run(seconds);
		clock += seconds;
	}

	static string MainCamera { get { return Camera.main.name; } }
	static Transform Find(string name) { return GameObject.Find(name).transform; }

	[Fact]
	public void TheCinematicCutsToItsBeatsThenTypesTheTextOnItsScreenToIdyllicMusicAndClearsIt()
	{
		Start();
		Transform screen = Find("Trailer Text Screen/Mesh");
		UILabel label = Find("Trailer Text Screen/Mesh/Trailer Text Label").GetComponent<UILabel>();
		Assert.Equal("Main Camera", MainCamera);
		// The beats cut at about 0.7, 2.4 and 4.1 s.
		Assert.InRange(Until(() => MainCamera == "Beat 1 Camera"), 0.7f, 0.75f);
		Assert.InRange(Until(() => MainCamera == "Beat 2 Camera"), 2.4f, 2.45f);
		Assert.InRange(Until(() => MainCamera == "Beat 3 Camera"), 4.1f, 4.15f);
		Assert.Equal(0f, screen.localPosition.y);
		Assert.Equal("Ready Fire Go", MusicManager.Singleton.audioSourceComp.clip.name);

		// The screen rises at about 6.6 s and its text starts at about 7.6 s.
		Assert.InRange(Until(() => screen.localPosition.y > 0), 6.6f, 6.7f);
		Until(() => MusicManager.Singleton.audioSourceComp.clip.name == "Idyllic");
		const string line = "Coming in early 2013 to your iPhone or iPad";
		List<string> typed = new List<string>();
		Until(() => label.text != "");
		Assert.InRange(clock, 7.6f, 7.75f);
		// Each distinct label text is recorded until the full line shows. The loop below then
		// needs exactly one more character per record, so the line was typed letter by letter with
		// no jumps.
		Until(() => { if (!typed.Contains(label.text)) typed.Add(label.text); return label.text == line; });
		for (int i = 0; i < line.Length; i++) Assert.Equal(line.Substring(0, i + 1), typed[i]);
		float done = clock;

		// At 10 s the show command prints the labels, and the log must hold the full line. The
		// line then stays 3 to 3.1 s past the end of typing.
		Run(10 - clock);
		Commands.Execute("show");
		Assert.Contains("label Trailer Text Label: " + line + "\n", Play.Log.Replace("\r", ""));
		Assert.InRange(Until(() => label.text != line) - done, 3f, 3.1f);
		// Once cleared to a single space, the screen is at y 4 and 1.1 s later back at 0.
		Until(() => label.text == " ");
		Assert.Equal(4f, screen.localPosition.y);
		Run(1.1f);
		Assert.Equal(0f, screen.localPosition.y, 3);
	}

	[Fact]
	public void SlowMotionEasesTheTimeScaleDownOverItsRealTime()
	{
		Start();
		// Slow motion starts with the runner near z 164. timeScale eases to 0.4–0.47 after 0.5 s
		// and rests at 0.25 by 1.1 s.
		Until(() => Time.timeScale < 1);
		Assert.InRange(player.position.z, 163.5f, 165f);
		Run(0.5f);
		Assert.InRange(Time.timeScale, 0.4f, 0.47f);
		Run(0.6f);
		Assert.Equal(0.25f, Time.timeScale);
		float z = player.position.z;
		Run(1f);
		// At timeScale 0.25 the runner covers only 2 to 3.5 units in a second of stepped time.
		Assert.InRange(player.position.z - z, 2f, 3.5f);
	}

	[Fact]
	public void AFixedCameraRegionHandsTheShotToItsCameraWhichMovesFromTheOldPoseToItsOwn()
	{
		Start();
		Transform beat3 = Play.All<Trailer1CinematicOnEnterRegion>()[0].beat3Camera.transform;
		Transform fixed1 = Find("Fixed Camera Region 1").GetComponent<FixedCameraRegion>().targetCamera.transform;
		Assert.False(fixed1.gameObject.activeSelf);
		Until(() => MainCamera == "Beat 3 Camera");
		Vector3 midway = beat3.position;
		// midway keeps beat 3's last position before the cut, for comparison with the fixed
		// camera's starting pose.
		Until(() => { if (MainCamera == "Fixed Camera 1") return true; midway = beat3.position; return false; });
		Assert.InRange(player.position.z, 39f, 40.5f);
		Assert.False(beat3.gameObject.activeSelf);
		Assert.Equal("", beat3.gameObject.tag);
		// Before the cut beat 3 was still over 0.5 from (8, 4, 45). At the cut it sits there,
		// deactivated and untagged, and the fixed camera starts within 0.5 of its last pose.
		Assert.True(Vector3.Distance(midway, new Vector3(8, 4, 45)) > 0.5f);
		Assert.True(Vector3.Distance(beat3.position, new Vector3(8, 4, 45)) < 0.001f);
		Assert.True(Vector3.Distance(fixed1.position, midway) < 0.5f);

		Run(1.05f);
		// About a second later the fixed camera reaches its own pose (6, 2, 50), turned to −120°
		// yaw.
		Assert.True(Vector3.Distance(fixed1.position, new Vector3(6, 2, 50)) < 0.01f);
		Assert.InRange(Quaternion.Angle(fixed1.rotation, Quaternion.Euler(0, -120, 0)), 0f, 0.5f);
		Until(() => MainCamera == "Fixed Camera 2");
		Assert.False(fixed1.gameObject.activeSelf);
	}

	[Fact]
	public void RelativeOffsetAndVelocityCamerasFollowTheTargetTheirCallerSets()
	{
		Start();
		Run(1f);
		RelativeOffsetCamera offset = new GameObject("Relative Offset Camera").AddComponent<RelativeOffsetCamera>();
		offset.targetRelativePosition = new Vector3(10, 2, 0);
		offset.targetRelativeEulers = new Vector3(0, -90, 0);
		offset.SetTargetObject(player.gameObject);
		offset.SetMinY(3);
		VelocityCamera velocity = new GameObject("Velocity Camera").AddComponent<VelocityCamera>();
		velocity.maxLinearSpeedDistance = 4;
		velocity.minLinearSpeed = 1;
		velocity.maxLinearSpeed = 5;
		velocity.maxTurnSpeedAngle = 45;
		velocity.minTurnSpeed = 30;
		velocity.maxTurnSpeed = 180;
		velocity.SetTargetRotation(Quaternion.LookRotation(Vector3.left));
		for (int frame = 0; frame < 180; frame++)
		{
			// The velocity camera's target is reset each frame from the player's position and
			// CharacterController velocity, before the frame is stepped.
			velocity.SetTargetPosition(player.position + new Vector3(10, 2, 0), player.GetComponent<CharacterController>().velocity);
			PlayerLoop.Step();
		}
		// it updates before the runner moves in a frame: a frame's run behind him
		Assert.True(Vector3.Distance(offset.transform.position, player.position + new Vector3(10, 2.5f, 0)) < 0.2f);
		Assert.True(Vector3.Angle(offset.transform.forward, Vector3.left) < 0.1f);
		// z past 30 shows the runner really moved over the 180 frames.
		Assert.True(player.position.z > 30);
		Assert.True(Vector3.Distance(velocity.transform.position, player.position + new Vector3(10, 2, 0)) < 1f, velocity.transform.position + " " + player.position);
		Assert.InRange(Quaternion.Angle(velocity.transform.rotation, Quaternion.LookRotation(Vector3.left)), 0f, 0.1f);

		// a target below, behind and to the left of it is eased to as well, not jumped to
		Vector3 from = velocity.transform.position;
		velocity.SetTargetPosition(from - Vector3.one, Vector3.zero);
		PlayerLoop.Step();
		// A target √3 ≈ 1.73 away is approached by only 0.01 to 0.2 units in one step.
		Assert.InRange(Vector3.Distance(velocity.transform.position, from), 0.01f, 0.2f);
	}

	[Fact]
	public void RegionsOpenAFireDoorAfterTheirDelaysAndMakeTheRunnerJump()
	{
		Start();
		Transform door = Find("Fire Door Region/Trailer Fire Door/Mesh");
		SideScrollingRunnerMovement runner = player.GetComponent<SideScrollingRunnerMovement>();
		// The door starts rising 0.5–0.6 s after the runner reaches z 80. It is fully open at 4
		// once he passes 100 and starts closing 1 to 1.1 s later.
		float entered = Until(() => player.position.z + 0.3f >= 80);
		Assert.Equal(0f, door.localPosition.y);
		Assert.InRange(Until(() => door.localPosition.y > 0) - entered, 0.5f, 0.6f);
		float left = Until(() => player.position.z - 0.3f > 100);
		Assert.Equal(4f, door.localPosition.y, 3);
		Assert.InRange(Until(() => door.localPosition.y < 3.999f) - left, 1f, 1.1f);

		// At z 167.5 the runner leaves the ground within 0.1 s, and a second later he is above y
		// 1.5.
		float jumpAt = Until(() => player.position.z + 0.3f >= 167.5f);
		Assert.True(runner.IsGrounded());
		Assert.InRange(Until(() => !runner.IsGrounded()) - jumpAt, 0f, 0.1f);
		Run(1f);
		Assert.True(player.position.y > 1.5f);
	}
}
