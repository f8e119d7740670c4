// Stands in for the Unity engine: PlayerPrefs, kept in one JSON file per device under Engine.DataDirectory.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFile;

		static string File { get { return Path.Combine(Engine.DataDirectory, System.Uri.EscapeDataString(SystemInfo.deviceUniqueIdentifier) + ".json"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFile != File) {
					loadedFile = File;
					values = System.IO.File.Exists(loadedFile)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(loadedFile))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static void Save() {
			Directory.CreateDirectory(Engine.DataDirectory);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// The file is written on every set and delete, while Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; Save(); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
	}
}
