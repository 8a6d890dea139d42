/*
 * Checks the hub scene "Initial Firehouse" from outside. Each test starts a scene through
 * Play.Start, optionally with a setup action that writes PlayerPrefs (Play.Returning or a lambda),
 * lets game time pass with Play.Run and feeds input as Play.Do strings such as "click <object
 * name>" or "press <button>". It then reads scene objects, labels, singletons, PlayerPrefs and
 * Play.Log, and uses Play.Restart where a value has to survive a reload.
 */
using System;
using UnityEngine;
using Xunit;

public class FirehouseTests
{
	static bool Shown(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void AfterTheSplashTheHubComesToRest()
	{
		Play.Start("Startup", Play.Returning);
		Play.Run(17f);
		Assert.Equal("Initial Firehouse", Application.loadedLevelName);
		Assert.True(WiiUCore.homeMenuEnabled);
		Assert.True(Shown("UI Run Button") && Shown("UI Missions Button") && Shown("UI Store Button"));
		Assert.Equal("HAZARD LEVEL\n1", Play.Text("Main Room Hazard Label"));
		Assert.Equal("HAZARD LEVEL\n1", Play.Text("Store Hazard Label"));
		// A local y of 4, to two decimal places, is the resting height of the run button screen's
		// Mesh child; a value still in motion fails here.
		Assert.Equal(4f, GameObject.Find("Run Button Screen").transform.FindChild("Mesh").localPosition.y, 2);
		HazardGatedIdlingKittySpawner[] spawners = Play.All<HazardGatedIdlingKittySpawner>();
		// Of all idling-kitty spawners in the hub exactly two must have spawned a kitty at hazard
		// level 1, and each of those kittys' mesh animation must be playing.
		Assert.Equal(2, Array.FindAll(spawners, s => s.SpawnedObject != null).Length);
		Assert.All(Array.FindAll(spawners, s => s.SpawnedObject != null), s => Assert.True(s.SpawnedObject.GetComponent<IdlingKittyAnimation>().meshAnimComp.isPlaying));
		Assert.Equal("Idyllic", MusicManager.Singleton.audioSourceComp.clip.name);
		Assert.True(MusicManager.Singleton.audioSourceComp.isPlaying);
	}

	[Fact]
	public void SkippingTheTutorialGives150kAndOffersTheStore()
	{
		// Without Play.Returning the save asks for the tutorial, and after 3 seconds the Text
		// label offers it.
		Play.Start("Initial Firehouse");
		Play.Run(3f);
		Assert.Contains("tutorial", Play.Text("Text"));
		Play.Do("click Skip Button");
		Play.Run(1f);
		Assert.Equal(150, PlayerPrefs.GetInt("CurKittyCredit"));
		Assert.Equal(0, PlayerPrefs.GetInt("IsTimeForTutorial"));
		Assert.True(Shown("Go To Store Button(Clone)"));
	}

	[Fact]
	public void TakingTheTutorialLeavesForTheTutorialZone()
	{
		Play.Start("Initial Firehouse");
		Play.Run(3f);
		Play.Do("click Tutorial Button");
		Play.Run(5f);
		Assert.Contains("Analytics: StartedTutorial", Play.Log);
		Assert.Contains("Loading level 'Tutorial Zone'", Play.Log);
	}

	[Fact]
	public void ADailyRewardIsPaidOnceAndSaved()
	{
		Play.Start("Initial Firehouse", () =>
		{
			Play.Returning();
			// The time is stored as the string of DateTime.ToBinary; two days back is well past
			// the 23-hour limit that TheDailyRewardComesAfter23Hours pins, so a reward is due.
			PlayerPrefs.SetString("LastDailyRewardsTime", DateTime.Now.AddDays(-2).ToBinary().ToString());
		});
		Play.Run(2f);
		Assert.StartsWith(Localization.instance.Get("ID_DAILYREWARD_CALCULATING"), Play.Text("Text"));
		Play.Run(3f);
		int gk = PlayerPrefs.GetInt("CurGoldenKittyCredit");
		Assert.Contains(gk, new[] { 2, 5 });
		Assert.Contains("Wii U Save!", Play.Log);

		// After Play.Restart the golden credit must equal the value read before it: the reward is
		// neither paid again nor lost.
		Play.Restart("Initial Firehouse");
		Play.Run(5f);
		Assert.Equal(gk, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		Assert.True(Shown("UI Run Button"));
	}

	[Fact]
	public void TheMissionsButtonShowsThreeCardsUntilContinue()
	{
		Play.Start("Initial Firehouse", Play.Returning);
		Play.Run(3f);
		Play.Do("click UI Missions Button");
		Play.Run(4f);
		MissionProgressElementHandler[] cards = Play.All<MissionProgressElementHandler>();
		Assert.Equal(3, cards.Length);
		Assert.Equal(Localization.instance.Get("ID_MISSION_DEF_02"), cards[1].nameLabel.text);
		Assert.Equal("Jump over 20 burning logs. This is better than stumbling over them.", cards[1].descLabel.text);
		Assert.Equal("0/20", cards[1].progressLabel.text);
		// The first PLUS press moves on to the leaderboard screen and the second closes it; 3
		// seconds later no card is left and the run button is back.
		Play.Do("press BUTTON_PLUS");
		Play.Run(1f);
		Assert.True(Shown("Leaderboard(Clone)"));
		Play.Do("press BUTTON_PLUS");
		Play.Run(3f);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MissionProgressElementHandler)));
		Assert.True(Shown("UI Run Button"));
	}

	[Fact]
	public void ALeavesForAZoneOfTheHazardLevel()
	{
		Play.Start("Initial Firehouse", Play.Returning);
		Play.Run(3f);
		Play.Do("press BUTTON_A");
		Play.Run(1.5f);
		Assert.True(GameObject.Find("Player").transform.position.z > 20f);
		Assert.False(WiiUCore.homeMenuEnabled);
		Assert.InRange(UnityEngine.Object.FindObjectOfType<LoadingScreenUI>().loadingScreenFadeValue, 0.1f, 0.9f);
		Play.Run(1f);
		Assert.Contains("Analytics: StartOfLevel [Level Name=Cozy Cottage]", Play.Log);
		Assert.Contains("Loading level 'Cozy Cottage'", Play.Log);
	}

	[Fact]
	public void CreditsTutorialAndRewardTimeSurviveARestart()
	{
		Play.Start("Initial Firehouse");
		Play.Run(3f);
		Play.Do("click Skip Button");
		Play.Run(1f);
		Play.Do("click Skip Button");
		Play.Run(5f);
		string rewardTime = PlayerPrefs.GetString("LastDailyRewardsTime");
		int gk = PlayerPrefs.GetInt("CurGoldenKittyCredit");

		Play.Restart("Initial Firehouse");
		Assert.Equal(150, PlayerPrefs.GetInt("CurKittyCredit"));
		Assert.Equal(gk, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		Assert.Equal(0, PlayerPrefs.GetInt("IsTimeForTutorial"));
		Assert.Equal(rewardTime, PlayerPrefs.GetString("LastDailyRewardsTime"));
	}

	[Fact]
	public void ACompletedMissionPaysItsRewardAndItsSlotTakesTheNextFreeMission()
	{
		Play.Start("Initial Firehouse", Play.Returning);
		Play.Run(0.1f);
		// 19 jumps leave the mission one short of its 20, so UpdateSecondMission reports false;
		// the 20th completes it, it returns true, 2 golden kitties are paid and the slot moves to
		// mission index 3 with progress back at 0.
		MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.JumpLog, 19);
		Assert.False(MissionManager.Singleton.UpdateSecondMission());
		MissionManager.Singleton.AddProgressTowardGoal(MissionManager.GoalType.JumpLog, 1);
		Assert.True(MissionManager.Singleton.UpdateSecondMission());
		Assert.Equal(2, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		Assert.Equal(3, PlayerPrefs.GetInt("Cur Second Mission Index"));
		Assert.Equal(0, PlayerPrefs.GetInt("Cur Second Mission Progress"));
	}

	[Fact]
	public void TheDailyRewardComesAfter23Hours()
	{
		// Each Play.Start begins again with its own setup: 22.9 hours ago is not yet due and 23.01
		// hours ago is, so the limit lies between them.
		Play.Start("Initial Firehouse", () => PlayerPrefs.SetString("LastDailyRewardsTime", DateTime.Now.AddHours(-22.9).ToBinary().ToString()));
		Assert.False(GameStateManager.Singleton.IsTimeForDailyRewards);
		Play.Start("Initial Firehouse", () => PlayerPrefs.SetString("LastDailyRewardsTime", DateTime.Now.AddHours(-23.01).ToBinary().ToString()));
		Assert.True(GameStateManager.Singleton.IsTimeForDailyRewards);
	}

	[Fact]
	public void AHazardLevelWithoutZonesFallsBackToALowerOne()
	{
		Play.Start("Initial Firehouse", () => PlayerPrefs.SetInt("CurHazardLevel", 3));
		PlayerLoop.BeginLoad();
		ZoneListManager zones = new GameObject("Zones").AddComponent<ZoneListManager>();
		zones.zoneSceneNames = new[] { "Low", "High" };
		zones.zoneDescNames = new[] { "ID_ZONE_01", "ID_ZONE_10" };
		zones.zoneMinHazardLevels = new[] { 1, 5 };
		zones.zoneMaxHazardLevels = new[] { 2, 10 };
		PlayerLoop.EndLoad();
		string desc;
		// Level 3 falls in neither range, 1 to 2 or 5 to 10, so the lookup takes level 2 instead,
		// logs it and returns Low; with a second argument of 2 the result must be High.
		Assert.Equal("Low", zones.GetRandomZoneSceneAtHazard(out desc));
		Assert.Contains("providing zone from hazard level '2' instead", Play.Log);
		Assert.Equal("High", zones.GetRandomZoneSceneAtHazard(out desc, 2));
	}
}
