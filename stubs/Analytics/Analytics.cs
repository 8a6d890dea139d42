// Stand-in for the analytics service MetricsManager reports to: one log line an event.
using System.Collections.Generic;
using UnityEngine;

public static class Analytics
{
	public static void LogEvent(string name, IDictionary<string, string> options = null)
	{
		string line = "Analytics: " + name;
		if (options != null)
			foreach (KeyValuePair<string, string> kv in options) line += " [" + kv.Key + "=" + kv.Value + "]";
		Debug.Log(line);
	}
}
