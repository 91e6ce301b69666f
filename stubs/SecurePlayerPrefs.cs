// Stand-in for SecurePlayerPrefs, an outside class: saved values kept in a file in
// Application.persistentDataPath, one "key<TAB>value" line each. Values saved by one run are read
// by the next.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps values in memory as invariant-culture strings. Init replaces them from a tab-separated
/// file, and Save writes them back.
/// </summary>
public static class SecurePlayerPrefs {
	static Dictionary<string, string> values = new Dictionary<string, string>();

	static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

	public static void Init() {
		values = File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();
	}

	public static void Save() {
		File.WriteAllLines(FilePath, values.Select(v => v.Key + "\t" + v.Value));
	}

	public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
	public static void SetFloat(string key, float value) => values[key] = value.ToString("R", CultureInfo.InvariantCulture);
	public static void SetString(string key, string value) => values[key] = value;

	public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
	public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
	public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out string v) ? v : defaultValue;
}
