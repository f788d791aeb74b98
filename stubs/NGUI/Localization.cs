// Stand-in for NGUI's Localization: the game's strings, read from "<language>.txt" beside the game.
using System;
using System.Collections.Generic;
using System.IO;

public class Localization {
	static Localization mInstance;
	public static Localization instance { get { return mInstance ?? (mInstance = new Localization()); } }

	public string currentLanguage = "English";
	readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();

	// The value of the key in the current language, or the key itself when the language lacks it.
	public string Get (string key) {
		Dictionary<string, string> strings;
		if (!languages.TryGetValue(currentLanguage, out strings)) languages[currentLanguage] = strings = Load(currentLanguage);
		string value;
		return key != null && strings.TryGetValue(key, out value) ? value : key;
	}

	// Lines are "key = value"; blank lines and lines starting with # are skipped; "\n" in a value is a line break.
	static Dictionary<string, string> Load (string language) {
		Dictionary<string, string> strings = new Dictionary<string, string>();
		string path = Path.Combine(AppContext.BaseDirectory, language + ".txt");
		if (!File.Exists(path)) return strings;
		foreach (string raw in File.ReadAllLines(path)) {
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("#") || eq <= 0) continue;
			strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return strings;
	}
}
