// Stand-in for Unity's Application, RuntimePlatform, PlayerPrefs (kept in a file in the data folder)
// and Debug (log to the console; drawing calls do nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, tvOS = 31 }

	public static class Application
	{
		static string data, persistent, streaming;
		/// <summary>The data folder; the host sets it. Default: "Data" beside the program.</summary>
		public static string dataPath { get { return data ?? (data = Path.Combine(AppContext.BaseDirectory, "Data")); } set { data = value; } }
		/// <summary>
		/// When no value is set here, persistent data shares the data folder. Unity gives a
		/// separate writable folder for each user and application.
		/// </summary>
		public static string persistentDataPath { get { return persistent ?? dataPath; } set { persistent = value; } }
		public static string streamingAssetsPath { get { return streaming ?? Path.Combine(dataPath, "StreamingAssets"); } set { streaming = value; } }
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string bundleIdentifier = "com.studio.game";
		public static string version = "1.0";
		/// <summary>The last URL the game opened (nothing is opened here).</summary>
		public static string lastURL;

		public static void OpenURL(string url) { lastURL = url; }
		public static void Quit() { EngineLoop.SendToAll("OnApplicationQuit"); }
	}

	/// <summary>Kept in &lt;persistentDataPath&gt;/PlayerPrefs.xml, written when a value changes.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> cache;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.xml"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (cache != null) return cache;
				cache = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (XElement e in XDocument.Load(FilePath).Root.Elements())
					{
						string key = (string)e.Attribute("key"), v = e.Value;
						cache[key] = e.Name == "int" ? int.Parse(v) : e.Name == "float" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return cache;
			}
		}

		public static void Save()
		{
			var root = new XElement("prefs");
			foreach (var p in Prefs)
				root.Add(new XElement(p.Value is int ? "int" : p.Value is float ? "float" : "string", new XAttribute("key", p.Key),
					p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString()));
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			new XDocument(root).Save(FilePath);
		}

		/// <summary>
		/// Here, each Set that changes a value writes the whole file at once. Unity keeps changes
		/// in memory and writes them on Save or when the application quits.
		/// </summary>
		static void Set(string key, object value) { if (Prefs.TryGetValue(key, out object old) && old.Equals(value)) return; Prefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { return Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
	}

	public static class Debug
	{
		static readonly HashSet<string> printed = new HashSet<string>();
		/// <summary>An exception thrown again with the same text and stack is printed once, as Unity's console collapses it.</summary>
		static void Write(string line) { if (!line.StartsWith("Exception: ") || printed.Add(line)) Console.WriteLine(line); }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Write(Text(message)); }
		public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
		public static void LogError(object message) { Write("Error: " + Text(message)); }
		public static void LogException(Exception exception) { Write("Exception: " + exception); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void Break() { }
	}
}
