// Stand-in for the Unity engine's PlayerPrefs: a JSON file PlayerPrefs.txt under Application.persistentDataPath,
// loaded lazily (again when the path or the file changes) and written on every Set and on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Values are stored with a type letter in front: "i42", "shello".
		static Dictionary<string, string> data;
		static string file;
		static DateTime stamp;

		static Dictionary<string, string> Data
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (data == null || path != file || File.GetLastWriteTimeUtc(path) != stamp)
				{
					file = path;
					stamp = File.GetLastWriteTimeUtc(path);
					data = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
						: new Dictionary<string, string>();
				}
				return data;
			}
		}

		static string Get(string key, char type) => Data.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;

		static void Set(string key, char type, string value)
		{
			Data[key] = type + value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void SetString(string key, string value) => Set(key, 's', value);
		public static bool HasKey(string key) => Data.ContainsKey(key);

		public static void Save()
		{
			Dictionary<string, string> d = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = true }));
			stamp = File.GetLastWriteTimeUtc(file);
		}
	}
}
