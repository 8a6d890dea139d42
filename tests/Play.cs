using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the host's scenes on a fresh player with its own PlayerPrefs file and captures the log.
public static class Play
{
	static StringWriter log;

	public static void Start(string scene)
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		log = new StringWriter();
		Console.SetOut(log);
		PlayerLoop.Reset();
		Scenes.Register();
		PlayerLoop.LoadNow(scene);
	}

	public static void Run(float seconds) { PlayerLoop.Run(seconds); }

	public static string Log { get { return log.ToString(); } }
}
