// Stand-in for the Unity engine's PlayerPrefs: values kept per type, as the engine does, in a plain
// text file under Application.persistentDataPath, one "type key = value" a line, that a person can
// read and edit. Read at first use; written by Save and when the host quits.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (var line in File.ReadAllLines(FilePath))
				{
					int space = line.IndexOf(' '), eq = line.IndexOf(" = ");
					if (space < 0 || eq < space) continue;
					string type = line.Substring(0, space), key = line.Substring(space + 1, eq - space - 1), text = line.Substring(eq + 3);
					if (type == "int") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (type == "float") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else values[key] = text;
				}
				return values;
			}
		}

		internal static void Unload() { values = null; }

		static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>The lines the file holds, as the host's prefs command prints them.</summary>
		public static IEnumerable<string> Lines()
		{
			return Values.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p =>
				(p.Value is int ? "int " : p.Value is float ? "float " : "string ") + p.Key + " = " + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture));
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Lines());
		}
	}
}
