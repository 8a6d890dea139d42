/*
 * Exercises the in-run UI, the pause menu and the death-and-continue flow through chained helpers:
 * Hub starts the hub with a returning save plus any extra setup, PauseInTheHub adds a PLUS press,
 * DieOnTheLastLife adds the menu's hazard-level reset, and Zone starts a run on hallway tiles.
 * Tests then push input with Play.Do, advance time with Play.Run or single frames with
 * PlayerLoop.Step, and read GUIManager, MusicManager, PlayerPrefs, labels and Play.Log. Pips,
 * Sounded and Paused turn scene state into values the assertions can compare.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game UI, the pause menu and what follows a death: in a zone ("Cozy Cottage") where the game UI is up,
// in the hub "Initial Firehouse" for the menu's options, extras and resets and the end of a run.
public class GameUITests
{
	static bool Shown(string name) { return GameObject.Find(name) != null; }

	static bool Paused { get { return GUIManager.Singleton.IsPauseScreenUIActive(); } }

	/// <summary>
	/// One-shot sounds are recognized as AudioSources named "One shot audio" holding the given
	/// clip; Play.All searches the AudioSources present at the call.
	/// </summary>
	static bool Sounded(string clip) { return Play.All<AudioSource>().Any(s => s.name == "One shot audio" && s.clip.name == clip); }

	static RunnerSoul Soul { get { return GameObject.Find("Player").GetComponent<RunnerSoul>(); } }

	// a zone run under way for half a second, on plain hallways: no hazard comes in the way
	static void Zone(Action setup = null)
	{
		Play.Start("Cozy Cottage", setup);
		WangManager.Singleton.wangTileTypes = new[] { "Hallway" };
		Play.Run(0.5f);
	}

	static void Hub(Action setup = null)
	{
		// Play.Returning runs first, so the caller's setup can overwrite any pref it writes.
		Play.Start("Initial Firehouse", () => { Play.Returning(); if (setup != null) setup(); });
		Play.Run(3f);
	}

	// the hub at rest with the pause menu open
	static void PauseInTheHub(Action setup = null)
	{
		Hub(setup);
		Play.Do("press BUTTON_PLUS");
		Play.Run(0.5f);
	}

	// the pause menu's reset of the hazard level, then the lives display down to the continue screen
	static void DieOnTheLastLife(Action setup = null)
	{
		PauseInTheHub(setup);
		Play.Do("click Reset Hazard Level Button");
		Play.Run(3.2f);
	}

	// the pips under the health bar panel, left to right: 'R' red, 'G' gray
	static string Pips()
	{
		Transform panel = GameObject.Find("UI Health Bar Panel").transform;
		// Inactive pips are left out and the rest sorted by local x, each giving the first letter
		// of its name; at health 2 of 5 the pips at x 0, 5, 10, 15 and 20 read RRGGG.
		return new string(panel.Cast<Transform>().Where(p => p.gameObject.activeSelf).OrderBy(p => p.localPosition.x).Select(p => p.name[0]).ToArray());
	}

	[Fact]
	public void TheHealthBarFollowsDamageAndHealingAndTheButtonsSwapWhenReversed()
	{
		// Reversed input swaps what the two buttons do, and regeneration level 3 refills the lost
		// pip within 5 seconds: RR at full health, RG after one hit, RR again.
		Zone(() => { PlayerPrefs.SetInt("IsInputReversed", 1); PlayerPrefs.SetInt("RegenerationAbilityLevel", 3); });
		Assert.Equal("RR", Pips());
		GameObject.Find("Player").SendMessage("DamagedByObstruction", "Fire");
		PlayerLoop.Step();
		Assert.Equal("RG", Pips());
		Play.Run(5f);
		Assert.Equal("RR", Pips());

		JumpSlideButtonHandler jump = GameObject.Find("UI Jump Button").GetComponent<JumpSlideButtonHandler>();
		Assert.Equal("SLIDE", jump.buttonLabelComp.text);
		Assert.False(jump.buttonVisualObj.activeSelf);
		// Clicking the jump button therefore slides, and a second later the slide button jumps.
		Play.Do("click UI Jump Button");
		Play.Run(0.1f);
		Assert.True(Soul.IsSliding);
		Play.Run(1f);
		Play.Do("click UI Slide Button");
		Play.Run(0.1f);
		Assert.True(Soul.IsJumping && !Soul.IsSliding);
	}

	[Fact]
	public void ThePauseButtonStopsTheRunAndPlusLetsItGoOn()
	{
		Zone();
		Transform player = GameObject.Find("Player").transform;
		Play.Do("click UI Pause Button");
		// z is taken after the click but before any frame runs, so it must not change while
		// paused.
		float z = player.position.z;
		Play.Run(0.5f);
		Assert.True(Paused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(z, player.position.z);
		Play.Do("press BUTTON_PLUS");
		Play.Run(0.5f);
		Assert.False(Paused);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(player.position.z > z + 1);
	}

	[Fact]
	public void VolumesAndInputOptionsAreSetAndKeptAfterARestart()
	{
		PauseInTheHub();
		Play.Do("slide Music Volume Slider 0.25");
		Play.Do("slide Sounds Volume Slider 0.5");
		Play.Do("click Reverse Inputs Checkbox");
		Play.Do("click Buttons Visible Checkbox");
		Assert.Equal(0.25f, MusicManager.Singleton.MusicVolume);
		Assert.Equal(0.25f, MusicManager.Singleton.audioSourceComp.volume);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundsVolume"));
		Assert.True(GUIManager.Singleton.IsInputReversed && GUIManager.Singleton.AreInputButtonsVisible);
		// Reset Progress is clicked after the options were set, yet the restart still finds both
		// volumes and both input flags: the reset leaves these settings alone.
		Play.Do("click Reset Progress Button");
		Assert.Contains("Saved progress reset!", Play.Log);

		Play.Restart("Initial Firehouse");
		Assert.Equal(0.25f, MusicManager.Singleton.MusicVolume);
		Assert.Equal(0.5f, MusicManager.Singleton.SoundsVolume);
		Assert.Equal(1, PlayerPrefs.GetInt("IsInputReversed"));
		Assert.Equal(1, PlayerPrefs.GetInt("AreInputButtonsVisible"));
	}

	[Fact]
	public void GermanTurnsTheHazardSignAtOnceAndTheTextsBuiltAfterwardsIntoGerman()
	{
		Play.Start("Cozy Cottage", Play.Returning);
		WangManager.Singleton.wangTileTypes = new[] { "Hallway" };
		// levelLengths is indexed by hazard level minus one; a length of 3 lets level 1 end within
		// the 12 seconds below and put up its completion title.
		HazardManager.Singleton.levelLengths[0] = 3;
		Play.Run(0.5f);
		Play.Do("press BUTTON_PLUS");
		Play.Run(0.5f);
		Play.Do("click Language Button");
		Assert.True(Shown("Language Panel") && !Shown("Options Panel"));
		Play.Do("click German Button");
		Assert.Equal("German", Localization.instance.currentLanguage);
		Assert.Equal("GEFAHRENSTUFE\n1", Play.Text("Hazard Label"));
		Play.Do("click Close Button");
		Play.Run(12f);
		Assert.Equal("GEFAHR 1 GESCHAFFT", Play.Text("Title").Trim());
	}

	[Fact]
	public void ExtrasOpenTheirPagesAndAskSocialAndTheStore()
	{
		PauseInTheHub();
		Play.Do("click Extras Button");
		foreach (string button in new[] { "Email", "Facebook", "Twitter", "Leaderboards", "Restore Purchases" })
			Play.Do("click " + button + " Button");
		Play.Run(1.1f);
		Assert.Contains("Opening URL mailto:support@gamestudio.example", Play.Log);
		Assert.Contains("Opening URL http://www.facebook.com/examplestudio", Play.Log);
		Assert.Contains("Opening URL http://twitter.com/ExampleStudio", Play.Log);
		Assert.Contains("Social: leaderboard UI requested", Play.Log);
		Assert.Contains("Billing: Error_Nonspecific for restore", Play.Log);
	}

	[Fact]
	public void QuitEndsTheHostAfterTheFrameItWasCalledIn()
	{
		Play.Start("Initial Firehouse", Play.Returning);
		// Program.Main reads its commands line by line from Console.In; the show line after the
		// quit must never run, which the absence of "scene:" in the log proves, and Main returns
		// 0.
		Console.SetIn(new StringReader("run 3\npress BUTTON_PLUS\nrun 0.5\nclick Extras Button\nclick Quit Button\nshow\n"));
		Assert.Equal(0, Program.Main(new[] { "Initial Firehouse" }));
		Assert.Contains("Application quit", Play.Log);
		Assert.DoesNotContain("scene:", Play.Log);
	}

	[Fact]
	public void ResetProgressClosesTheMenuClearsTheSaveAndKillsTheRunner()
	{
		PauseInTheHub(() =>
		{
			PlayerPrefs.SetInt("CurHazardLevel", 3);
			PlayerPrefs.SetInt("TakeMoreDamageAbilityLevel", 2);
			PlayerPrefs.SetInt("CurKittiesRescued", 7);
			PlayerPrefs.SetInt("Cur Second Mission Progress", 5);
		});
		Play.Do("click Reset Progress Button");
		Play.Run(0.5f);
		Assert.False(Paused);
		Assert.Equal(1, PlayerPrefs.GetInt("CurHazardLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("TakeMoreDamageAbilityLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("CurKittiesRescued"));
		Assert.Equal(0, PlayerPrefs.GetInt("Cur Second Mission Progress"));
		Assert.Equal(1, PlayerPrefs.GetInt("IsTimeForTutorial"));
		Assert.Equal(0, GameObject.Find("Player").GetComponent<RunnerSoul>().CurHealth);
		Assert.True(Shown("Fade To Black(Clone)"));
	}

	[Fact]
	public void ADeathWithLivesLeftCountsALifeOffAndLoadsTheZoneAgain()
	{
		Zone();
		GameObject player = GameObject.Find("Player");
		// Two fire hits 1.1 seconds apart, past the second the runner is spared after a hit, take
		// his health of 2 down to 0.
		player.SendMessage("DamagedByObstruction", "Fire");
		Play.Run(1.1f);
		player.SendMessage("DamagedByObstruction", "Fire");
		Play.Run(1.5f);
		Assert.Equal("3 LIVES", Play.Text("Lives Label"));
		Play.Run(2f);
		Assert.Equal("2 LIVES", Play.Text("Lives Label"));
		Assert.Equal(2, PlayerPrefs.GetInt("NumLives"));
		Play.Run(3f);
		Assert.Contains("Loading level 'LoadingScene'", Play.Log);
		Assert.Contains("Loading Cozy Cottage", Play.Log);
		Assert.Equal("Cozy Cottage", Application.loadedLevelName);
		Assert.Equal("RR", Pips());
	}

	[Fact]
	public void TheLastLifeOffersAContinueThenEndsTheRunWithTheDeathCelebration()
	{
		// At hazard level 3 the continue costs 6 GK, two per level, and 40 credits stand as earned
		// in this run.
		DieOnTheLastLife(() => { PlayerPrefs.SetInt("CurHazardLevel", 3); PlayerPrefs.SetInt("CurKittyCreditEarnedInRun", 40); });
		Assert.Equal("0 LIVES", Play.Text("Lives Label"));
		// The countdown reaches 0 after 9 seconds; 3 seconds later the run ends in the hub with
		// hazard level 1, NumLives refilled to 3 and the 40 credits moved to
		// KittyCreditEarnedLastRun.
		Assert.Equal("CONTINUE?\n9", Play.Text("Continue Countdown"));
		Assert.Equal("6 GK", Play.Text("Continue Price"));
		Play.Run(9f);
		Assert.Equal("CONTINUE?\n0", Play.Text("Continue Countdown"));
		Play.Run(3f);
		Assert.Contains("Loading level 'Initial Firehouse'", Play.Log);
		Assert.Equal(1, PlayerPrefs.GetInt("CurHazardLevel"));
		Assert.Equal(3, PlayerPrefs.GetInt("NumLives"));
		Assert.Equal(40, PlayerPrefs.GetInt("KittyCreditEarnedLastRun"));
		Play.Run(8f);
		Play.Do("click Continue Button");
		Play.Run(6f);
		Play.Do("click Continue Button");
		Play.Run(1f);
		Assert.Equal("40", Play.Text("Final Score"));
		Assert.Equal("NEW HIGH SCORE!", Play.Text("New High Score"));
		Play.Do("click Continue Button");
		Play.Run(4f);
		Assert.Equal("40[FFFFFF]k[-]", Play.Text("K Earned"));
		Assert.Contains("RUN", Play.Text("Tip"));
		Assert.True(Shown("Go To Store Button(Clone)"));
		Play.Do("click Skip Button");
		Play.Run(4f);
		Assert.True(Shown("UI Run Button"));
		Assert.False(GameStateManager.Singleton.DeathCelebrationRequired);
	}

	[Fact]
	public void InAZoneHomeKeepsThePauseMenuAndAResetFromItLeavesNoGameUIBehindTheDeath()
	{
		Zone();
		Play.Do("press BUTTON_PLUS");
		// suspend stands for a trip to the HOME menu; with the pause menu already open it stays
		// open and the runner does not move.
		Play.Do("suspend");
		float z = Soul.transform.position.z;
		Play.Run(1f);
		Assert.True(Paused);
		Assert.Equal(z, Soul.transform.position.z);

		Play.Do("click Reset Hazard Level Button");
		Play.Run(3.2f);
		Assert.Equal("0 LIVES", Play.Text("Lives Label"));
		Assert.True(GUIManager.Singleton.IsEmptyUIActive());
		Assert.False(Shown("UI Pause Button") || Shown("UI Jump Button") || Shown("UI Slide Button"));
	}

	[Fact]
	public void ComingBackFromTheHomeMenuPausesTheRunAndIsRefusedWhileLoading()
	{
		Zone();
		Play.Do("suspend");
		Assert.True(Paused);
		Assert.Equal(0f, Time.timeScale);

		Hub();
		Play.Do("press BUTTON_A");
		Play.Run(1.5f);
		Play.Do("suspend");
		Assert.Contains("the HOME menu is disabled", Play.Log);
	}

	[Fact]
	public void SlowFramesTurnPerfSaverModeOnAndFastOnesOffAndTheFPSLabelShowsTheAverage()
	{
		// ShowFPS is a global flag; the finally puts it back so later tests run without the FPS
		// label.
		ExecutionGlobals.ShowFPS = true;
		try
		{
			Zone();
			Assert.InRange(PerformanceManager.Singleton.AverageFPS, 59.5f, 60.5f);
			Assert.Equal((int)PerformanceManager.Singleton.AverageFPS + " FPS", Play.Text("UI FPS Label"));
			// 100 frames of 0.1 seconds pull the average to 10 FPS, which turns PerfSaverMode on
			// and saves it as 1; 6 seconds of default frames turn it off again.
			for (int i = 0; i < 100; i++) PlayerLoop.Step(0.1f);
			Assert.Equal(10f, PerformanceManager.Singleton.AverageFPS, 2);
			Assert.Equal((int)PerformanceManager.Singleton.AverageFPS + " FPS", Play.Text("UI FPS Label"));
			Assert.True(GameStateManager.Singleton.PerfSaverMode);
			Assert.Equal(1, PlayerPrefs.GetInt("PerfSaverMode"));
			Play.Run(6f);
			Assert.False(GameStateManager.Singleton.PerfSaverMode);
		}
		finally { ExecutionGlobals.ShowFPS = false; }
	}

	// the rules

	[Fact]
	public void AContinueCostsTwoGKAHazardLevelAndNeedsThem()
	{
		// With 5 GK the 6 GK continue is refused: the countdown label shows the insufficient-GK
		// text and the credit stays 5.
		DieOnTheLastLife(() => { PlayerPrefs.SetInt("CurHazardLevel", 3); PlayerPrefs.SetInt("CurGoldenKittyCredit", 5); });
		Play.Do("click Continue Confirm Button");
		Play.Run(2f);
		Assert.Equal(Localization.instance.Get("ID_GK_INSUFFICIENTGK"), Play.Text("Continue Countdown"));
		Assert.Equal(5, PlayerPrefs.GetInt("CurGoldenKittyCredit"));

		// With exactly 6 it is paid down to 0, lives are refilled to 3, the hazard level is kept
		// and the hub loads with no death celebration.
		DieOnTheLastLife(() => { PlayerPrefs.SetInt("CurHazardLevel", 3); PlayerPrefs.SetInt("CurGoldenKittyCredit", 6); });
		Play.Do("click Continue Confirm Button");
		Play.Run(3f);
		Assert.Equal(0, PlayerPrefs.GetInt("CurGoldenKittyCredit"));
		Assert.Equal(3, PlayerPrefs.GetInt("NumLives"));
		Assert.Equal(3, PlayerPrefs.GetInt("CurHazardLevel"));
		Assert.Contains("Loading Initial Firehouse", Play.Log);
		Assert.False(GameStateManager.Singleton.DeathCelebrationRequired);
	}

	[Fact]
	public void NineLivesRefillsToNineOnAContinueAndAtTheRunsEnd()
	{
		// The returning save's hazard level is 1, where a continue costs exactly the 2 GK given
		// here.
		Action nine = () => { PlayerPrefs.SetInt("HasNineLives", 1); PlayerPrefs.SetInt("CurGoldenKittyCredit", 2); };
		DieOnTheLastLife(nine);
		Play.Do("click Continue Confirm Button");
		Assert.Equal(9, PlayerPrefs.GetInt("NumLives"));
		DieOnTheLastLife(nine);
		Play.Do("click Continue Cancel Button");
		Play.Run(3f);
		Assert.Equal(9, PlayerPrefs.GetInt("NumLives"));
		Assert.Contains("Loading level 'Initial Firehouse'", Play.Log);
	}

	[Fact]
	public void TheHealthBarLaysRedPipsThenGrayOnesFivePointsApart()
	{
		Play.Start("Cozy Cottage");
		Play.Run(0.5f);
		Assert.True(GUIManager.Singleton.SetCurHealth(2, 5));
		Assert.Equal("RRGGG", Pips());
		Transform[] pips = GameObject.Find("UI Health Bar Panel").transform.Cast<Transform>().Where(p => p.gameObject.activeSelf).ToArray();
		Assert.Equal(new[] { 0f, 5f, 10f, 15f, 20f }, pips.Select(p => p.localPosition.x).OrderBy(x => x));
		GUIManager.Singleton.SetCurHealth(-1, 1);
		Assert.Equal("G", Pips());
	}

	[Fact]
	public void PauseOpensOnPlusUpIsNotClosedByTheSamePressAndIsRefusedWhileFading()
	{
		Hub();
		// Holding PLUS does not open the menu; it opens once the button is released.
		Play.Do("hold BUTTON_PLUS");
		Play.Run(0.5f);
		Assert.False(Paused);
		Play.Do("release BUTTON_PLUS");
		Play.Run(0.5f);
		Assert.True(Paused);
		Play.Do("click Close Button");
		Play.Do("press BUTTON_PLUS");
		Play.Run(0.5f);
		Assert.False(Paused);
		Assert.True(Shown("UI Run Button"));

		DieOnTheLastLife();
		// During the fade after the reset a PLUS press is refused within one frame, with the Menu
		// Disabled sound.
		Play.Do("press BUTTON_PLUS");
		PlayerLoop.Step();
		Assert.False(Paused);
		Assert.True(Sounded("Menu Disabled"));
	}
}
