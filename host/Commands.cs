// The host's typed commands, one a line: run, press, hold, release, click, show, quit.
using System;
using System.Globalization;
using UnityEngine;

public static class Commands
{
	// carries out one command; false on quit
	public static bool Execute(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "":
				return true;
			case "quit":
				return false;
			case "run":
				float seconds;
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) PlayerLoop.Run(seconds);
				else Console.WriteLine("run SECONDS");
				return true;
			case "show":
				Show();
				return true;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				return true;
		}
	}

	static void Show()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
	}
}
