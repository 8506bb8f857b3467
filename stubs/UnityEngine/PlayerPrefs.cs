// Stands in for Unity's PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		// Reloads when persistentDataPath has changed since the last load.
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (store == null || path != loadedFrom)
				{
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
					loadedFrom = path;
				}
				return store;
			}
		}

		static void Set<T>(Dictionary<string, T> d, string key, T value)
		{
			DeleteKey(key);
			d[key] = value;
			// Unity writes prefs to disk only on Save or at quit; here every set or delete
			// rewrites the file at once.
			Save();
		}

		public static void SetInt(string key, int value) => Set(Data.Ints, key, value);
		// As in Unity, null is kept as an empty string.
		public static void SetString(string key, string value) => Set(Data.Strings, key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			Store d = Data;
			if (d.Ints.Remove(key) | d.Strings.Remove(key)) Save();
		}

		public static void Save()
		{
			Store d = Data;
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(d));
		}
	}
}
