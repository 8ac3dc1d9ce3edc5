// Stands in for UnityEngine.PlayerPrefs: string keys kept in one JSON file, written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> data;

		internal static void Open(string path)
		{
			file = path ?? System.Environment.GetEnvironmentVariable("UNITY_PREFS");
			if (string.IsNullOrEmpty(file)) file = Path.GetTempFileName();
			string json = File.Exists(file) ? File.ReadAllText(file) : "";
			data = json.Trim().Length > 0 ? JsonSerializer.Deserialize<Dictionary<string, string>>(json) : new Dictionary<string, string>();
		}

		public static string GetString(string key) { return data.TryGetValue(key, out string v) ? v : ""; }
		/// <summary>
		/// Writes the file on every call; Unity keeps changes in memory until Save or quit.
		/// </summary>
		public static void SetString(string key, string value) { data[key] = value; Save(); }
		public static bool HasKey(string key) { return data.ContainsKey(key); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(data)); }
	}
}
