/* Stand-in for the Unity engine: PlayerPrefs kept in a plain text file, one value a line, so
 * that values survive a restart. The file is PLAYERPREFS_PATH, else PlayerPrefs.txt in the
 * current folder; each change is written at once. */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string loadedPath;

		static string FilePath {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt"; }
		}

		/// <summary>
		/// A change of PLAYERPREFS_PATH between calls drops the held values and loads the new file,
		/// which has no counterpart in Unity's fixed per-platform storage.
		/// </summary>
		static Dictionary<string, object> Values {
			get {
				if (values == null || loadedPath != FilePath) {
					Load();
				}
				return values;
			}
		}

		static void Load() {
			loadedPath = FilePath;
			values = new Dictionary<string, object>();
			if (!File.Exists(loadedPath)) {
				return;
			}
			foreach (string line in File.ReadAllLines(loadedPath)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) {
					continue;
				}
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				switch (parts[0]) {
				case "int":
					values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					break;
				case "float":
					values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					break;
				default:
					values[key] = text;
					break;
				}
			}
		}

		public static void Save() {
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values) {
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(loadedPath, text.ToString());
		}

		static string Escape(string text) {
			return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string text) {
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < text.Length; i++) {
				if (text[i] == '\\' && i + 1 < text.Length) {
					char next = text[++i];
					result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
				} else {
					result.Append(text[i]);
				}
			}
			return result.ToString();
		}

		static void Set(string key, object value) {
			Values[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) {
			Set(key, value);
		}

		public static void SetFloat(string key, float value) {
			Set(key, value);
		}

		public static void SetString(string key, string value) {
			Set(key, value ?? "");
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return Values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f) {
			return Values.TryGetValue(key, out object value) && value is float number ? number : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			return Values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}
	}
}
