// Plain stand-in for the Unity engine (UnityEngine): Debug, KeyCode, RuntimePlatform, SystemLanguage, PlayerPrefs and the Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Log, LogError and LogWarning all print to standard output, the last two with an ERROR:
		/// or WARNING: prefix, while Unity sends them to its console and log file as typed entries
		/// with no prefix.
		/// </summary>
		public static void Log(object message) => Console.Out.WriteLine(message);
		public static void LogError(object message) => Console.Out.WriteLine("ERROR: " + message);
		public static void LogWarning(object message) => Console.Out.WriteLine("WARNING: " + message);
	}

	// Unity's values.
	public enum KeyCode { Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { English = 10, French = 14, German = 15, Russian = 30, Spanish = 34, Ukrainian = 38, Unknown = 42 }

	// Kept in "PlayerPrefs.prefs" in the working directory, one "key\tI|F\tvalue" line each; read on first use,
	// written on every change.
	public static class PlayerPrefs
	{
		const string FILE = "PlayerPrefs.prefs";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FILE))
					foreach (string line in File.ReadAllLines(FILE))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						values[p[0]] = p[1] == "I" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Values)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "I" : "F") + "\t" + ((IFormattable)kv.Value).ToString(null, CultureInfo.InvariantCulture));
			File.WriteAllLines(FILE, lines);
		}
	}

	// Only to compile: the desktop player never reaches them.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className) => throw new NotSupportedException("Android only");
		public T GetStatic<T>(string fieldName) => throw new NotSupportedException("Android only");
		public void Call(string methodName, params object[] args) => throw new NotSupportedException("Android only");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
