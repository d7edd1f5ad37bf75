// Stand-in for Code Stage Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes), written for this project:
// a plain key/value store kept in the JSON file named by STUB_PREFS_FILE (default prefs.json in the current directory).
using System;
using System.IO;
using SimpleJSON;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		static JSONClass data;

		static string path
		{
			get { string file = Environment.GetEnvironmentVariable("STUB_PREFS_FILE"); return string.IsNullOrEmpty(file) ? "prefs.json" : file; }
		}

		static JSONClass store { get { if (data == null) Reload(); return data; } }

		/// Re-reads the file, as a restarted game would.
		public static void Reload()
		{
			data = (File.Exists(path) ? JSON.Parse(File.ReadAllText(path)) as JSONClass : null) ?? new JSONClass();
		}

		public static bool HasKey(string key) { return store[key] != null; }
		public static int GetInt(string key) { return store[key].AsInt; }
		public static void SetInt(string key, int value) { store[key].AsInt = value; }
		public static float GetFloat(string key) { return store[key].AsFloat; }
		public static void SetFloat(string key, float value) { store[key].AsFloat = value; }
		public static bool GetBool(string key) { return store[key].AsBool; }
		public static void SetBool(string key, bool value) { store[key].AsBool = value; }
		public static string GetString(string key) { return store[key] != null ? store[key].Value : ""; }
		public static void SetString(string key, string value) { store[key] = value ?? ""; }
		public static void DeleteAll() { data = new JSONClass(); }
		public static void Save() { File.WriteAllText(path, store.ToString()); }
	}
}
