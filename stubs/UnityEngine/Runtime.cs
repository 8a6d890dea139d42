// Stand-in for Unity's Time, Debug, Application and PlayerPrefs (kept in one file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		internal static float frame = PlayerLoop.FrameTime;
		public static float time { get; private set; }
		public static float deltaTime { get { return frame * scale; } }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale
		{
			get { return scale; }
			set { scale = Math.Max(0f, value); }
		}

		internal static void Advance()
		{
			time += deltaTime;
			// Adds the simulated frame length rather than wall-clock time as Unity does, so with
			// timeScale left at 1 it keeps pace with time.
			realtimeSinceStartup += frame;
		}
		internal static void Reset() { time = 0; realtimeSinceStartup = 0; scale = 1f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		/// <summary>
		/// Warnings and errors print to standard output just like Log, with no severity mark,
		/// whereas Unity tags them as warnings and errors.
		/// </summary>
		public static void LogWarning(object message) { Write(message); }
		public static void LogError(object message) { Write(message); }
		public static void LogException(Exception e)
		{
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Write(e.GetType().Name + ": " + e.Message + " " + where);
		}
		static void Write(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, WiiU }

	public static class Application
	{
		internal static string loadedLevel = "";
		public static string loadedLevelName { get { return loadedLevel; } }
		/// <summary>
		/// Fixed to WiiU, unlike Unity, which reports the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WiiU; } }

		public static void LoadLevel(string name)
		{
			Debug.Log("Loading level '" + name + "'");
			PlayerLoop.RequestLoad(name);
		}
		/// <summary>
		/// Only logs the address; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Opening URL " + url); }
		public static void Quit() { Debug.Log("Application quit"); PlayerLoop.quitting = true; }
	}

	// Values persist in one file: Save writes it, the start reads it. UNITY_PLAYERPREFS names the file.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; }
		}

		static Dictionary<string, object> Values
		{
			get { if (values == null) Reload(); return values; }
		}

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), v = Unescape(parts[2]);
				if (parts[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		// the file's bytes as Save writes them
		internal static byte[] Serialize()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			return Encoding.UTF8.GetBytes(sb.ToString());
		}

		internal static string SavePath { get { return Path.GetFullPath(FilePath); } }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The file is written only here; Unity also saves on application quit, which Quit in this
		/// stub does not do.
		/// </summary>
		public static void Save() { File.WriteAllBytes(FilePath, Serialize()); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}
