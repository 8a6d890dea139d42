using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the host's scenes on a fresh player with its own PlayerPrefs file and captures the log.
public static class Play
{
	/// <summary>
	/// This is shared by every test, which is why the tests run one at a time.
	/// </summary>
	static StringWriter log;

	// a new save; setup may put PlayerPrefs in place before the scene loads
	public static void Start(string scene, Action setup = null)
	{
		// Each Start gets a new file name, so no test reads another's save. Restart keeps the same
		// file.
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Restart(scene, setup);
	}

	// the program started again on the same save
	public static void Restart(string scene, Action setup = null)
	{
		// Each start gets a fresh log, so log checks see only this run.
		log = new StringWriter();
		Console.SetOut(log);
		PlayerLoop.Reset();
		Scenes.Register();
		// Setup runs after the reset and before the scene loads.
		if (setup != null) setup();
		PlayerLoop.LoadNow(scene);
	}

	public static void Run(float seconds) { PlayerLoop.Run(seconds); }

	public static void Do(string command) { Assert.True(Commands.Execute(command)); }

	public static string Log { get { return log.ToString(); } }

	public static T[] All<T>() where T : UnityEngine.Object { return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof(T)), o => (T)o); }

	public static string Text(string labelName) { return GameObject.Find(labelName).GetComponent<UILabel>().text; }

	// a save past its tutorial that had today's daily reward: the hub comes to rest
	public static void Returning()
	{
		PlayerPrefs.SetInt("IsTimeForTutorial", 0);
		// The current time is stored as binary ticks, so today's reward reads as already taken.
		PlayerPrefs.SetString("LastDailyRewardsTime", DateTime.Now.ToBinary().ToString());
	}
}
