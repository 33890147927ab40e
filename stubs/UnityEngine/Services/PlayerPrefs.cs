// Stand-in for the Unity engine: PlayerPrefs, kept in memory and saved as JSON under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedFrom;

		static string FilePath => string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		// Loaded from the file on first use, and again whenever the data path changes.
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (store == null || path != loadedFrom)
				{
					loadedFrom = path;
					store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
				}
				return store;
			}
		}

		/// <summary>Stand-in only: drops what is in memory, so the next use reads the saved file again (a restart).</summary>
		public static void ResetForEngine()
		{
			store = null;
			loadedFrom = null;
		}

		public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }
		public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			Data.ints.Remove(key);
			Data.strings.Remove(key);
		}

		public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; }

		public static void Save()
		{
			Store data = Data;
			if (loadedFrom == null)
				return;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(data));
		}
	}
}
