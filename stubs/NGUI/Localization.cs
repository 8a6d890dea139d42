// Stand-in for NGUI's Localization: key -> text tables read from Resources/<language>.txt beside the program (`KEY = text` lines).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization current;
	public string startingLanguage = "English";
	string language;
	Dictionary<string, string> table = new Dictionary<string, string>();

	// the scene's Localization (kept across loads), made when the scene has none
	public static Localization instance
	{
		get
		{
			if (current == null) current = (Localization)FindObjectOfType(typeof(Localization));
			if (current == null) current = new GameObject("Localization").AddComponent<Localization>();
			if (current.language == null) current.currentLanguage = current.startingLanguage;
			return current;
		}
	}

	void Awake() { if (instance == this) DontDestroyOnLoad(gameObject); }

	public string currentLanguage
	{
		get { return language; }
		set
		{
			language = value;
			table = new Dictionary<string, string>();
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", value + ".txt");
			if (!File.Exists(path)) { Debug.LogError("Localization: no " + path); return; }
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	public string Get(string key)
	{
		string text;
		return table.TryGetValue(key, out text) ? text : key;
	}
}
