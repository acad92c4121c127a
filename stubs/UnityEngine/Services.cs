// Stand-in for the Unity engine's services: PlayerPrefs, Application, Resources, Debug, Network.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// Kept in a text file named by the environment variable PLAYERPREFS (default playerprefs.txt).
	public static class PlayerPrefs
	{
		static SortedDictionary<string, string> values;
		static readonly HashSet<string> whole = new HashSet<string>();

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
				return string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
			}
		}

		static SortedDictionary<string, string> Values
		{
			get
			{
				if (values != null)
					return values;
				values = new SortedDictionary<string, string>(StringComparer.Ordinal);
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3)
							continue;
						values[parts[1]] = Unescape(parts[2]);
						if (parts[0] == "int")
							whole.Add(parts[1]);
					}
				}
				return values;
			}
		}

		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			if (Values.TryGetValue(key, out value) && whole.Contains(key))
				return int.Parse(value);
			return defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
			whole.Add(key);
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue)
		{
			string value;
			if (Values.TryGetValue(key, out value) && !whole.Contains(key))
				return value;
			return defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? string.Empty;
			whole.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
			whole.Clear();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> entry in Values)
				lines.Add((whole.Contains(entry.Key) ? "int" : "string") + "\t" + entry.Key + "\t" + Escape(entry.Value));
			File.WriteAllLines(FilePath, lines);
		}

		// Unsaved values are lost, as when the game is closed; the file is read again at the next Get or Set.
		internal static void Reset()
		{
			values = null;
			whole.Clear();
		}

		// For the host: every key with its value.
		public static IEnumerable<KeyValuePair<string, string>> Entries
		{
			get { return new List<KeyValuePair<string, string>>(Values); }
		}
	}

	public static class Application
	{
		// Takes effect at the end of the frame; an unknown name is logged and nothing loads.
		public static void LoadLevel(string name)
		{
			Host.pendingLevel = name;
		}

		public static string loadedLevelName { get { return Host.loadedLevel; } }

		// No store or browser here.
		public static void OpenURL(string url)
		{
			Console.WriteLine("[url] " + url);
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object asset;
			return Host.resources.TryGetValue(path, out asset) ? asset : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class Network
	{
		public static double time { get { return Time.realtimeSinceStartup; } }
	}
}
