// The Unity player's part: the scene table, the frame loop and the typed commands (see README).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		PlayerLoop.LoadNow(args.Length > 0 ? args[0] : "Startup");
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Commands.Execute(line) || PlayerLoop.quitting) break;
		return 0;
	}
}
