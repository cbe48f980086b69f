/* Stand-in for the localisation plug-in: Language, LanguageCode and LocalizationSettings. The string
 * sheets ship as plain text, one file per language in src/Resources/Languages (en.txt, fr.txt, ...: lines
 * SHEET<TAB>KEY<TAB>text), which the build copies to Resources/Languages of the game's data
 * (Application.dataPath). The languages offered are the files present; the game
 * starts in English. Get answers the text of the current language, or the key itself when it is missing.
 * SwitchLanguage sends ChangedLanguage(LanguageCode) to every live script. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public enum LanguageCode {
	N_A,
	EN,
	EN_GB,
	FR,
	DE,
	ES,
	JA,
	KO,
	SV,
	ZH,
	ZH_TW,
	ZH_HK
}

public static class LocalizationSettings {
	/// The code for a language name such as "EN", "fr" or "zh-TW"; N_A when there is none.
	public static LanguageCode GetLanguageEnum(string language) {
		LanguageCode code;
		if (!string.IsNullOrEmpty(language) && Enum.TryParse(language.Trim().Replace('-', '_'), true, out code)) {
			return code;
		}
		return LanguageCode.N_A;
	}
}

public static class Language {
	const LanguageCode startLanguage = LanguageCode.EN;

	static LanguageCode current = startLanguage;
	static Dictionary<string, string> texts;
	static string folder;
	static bool folderSought;

	/// The folder holding the sheets, or null when it cannot be found.
	public static string Folder {
		get {
			if (!folderSought) {
				folderSought = true;
				folder = Path.Combine(Application.dataPath, "Resources", "Languages");
				if (!Directory.Exists(folder) || Directory.GetFiles(folder, "*.txt").Length == 0) {
					Debug.LogWarning("Language: no sheets in " + folder + "; keys stand for their texts");
					folder = null;
				}
			}
			return folder;
		}
	}

	/// The names of the languages that have sheets ("EN", "FR", ...).
	public static List<string> GetLanguages() {
		if (Folder == null) {
			return new List<string> { startLanguage.ToString() };
		}
		return Directory.GetFiles(Folder, "*.txt")
			.Select(path => Path.GetFileNameWithoutExtension(path).ToUpperInvariant())
			.Where(name => LocalizationSettings.GetLanguageEnum(name) != LanguageCode.N_A)
			.OrderBy(name => name, StringComparer.Ordinal)
			.ToList();
	}

	public static LanguageCode CurrentLanguage() {
		return current;
	}

	/// Switches to a language that has sheets; answers false (and keeps the current one) otherwise.
	public static bool SwitchLanguage(string language) {
		LanguageCode code = LocalizationSettings.GetLanguageEnum(language);
		if (code == LanguageCode.N_A || !GetLanguages().Contains(code.ToString())) {
			Debug.LogWarning("Language: no sheets for '" + language + "'");
			return false;
		}
		current = code;
		texts = null;
		Debug.Log("Language switched to " + code);
		Engine.SendToAll("ChangedLanguage", code);
		return true;
	}

	/// The text of key in sheet for the current language; the key itself when there is none.
	public static string Get(string key, string sheet) {
		if (texts == null) {
			texts = Load(current);
		}
		string text;
		if (key != null && texts.TryGetValue(sheet + "\t" + key, out text)) {
			return text;
		}
		return key;
	}

	static Dictionary<string, string> Load(LanguageCode code) {
		Dictionary<string, string> table = new Dictionary<string, string>();
		string path = Folder == null ? null : Path.Combine(Folder, code.ToString().ToLowerInvariant() + ".txt");
		if (path == null || !File.Exists(path)) {
			return table;
		}
		foreach (string line in File.ReadAllLines(path)) {
			string[] parts = line.Split('\t');
			if (parts.Length >= 3) {
				table[parts[0] + "\t" + parts[1]] = string.Join("\t", parts.Skip(2));
			}
		}
		return table;
	}
}
