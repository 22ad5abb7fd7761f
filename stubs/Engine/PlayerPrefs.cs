// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): only what the guild module calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Preferences kept as a JSON object in a file, written on every change so they persist
	/// between runs. The file is PLAYERPREFS_PATH if that is set, else playerprefs.txt in the
	/// user's application-data folder (the temp folder when there is none). It is reread when
	/// the path changes.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;
		private static string _path;

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
			File.WriteAllText(_path, JsonSerializer.Serialize(_values));
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath();
				if (_values == null || path != _path)
				{
					_path = path;
					_values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
						: new Dictionary<string, string>();
				}
				return _values;
			}
		}

		private static string FilePath()
		{
			string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
			if (!string.IsNullOrEmpty(path))
			{
				return path;
			}
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			return Path.Combine(string.IsNullOrEmpty(folder) ? Path.GetTempPath() : folder, "playerprefs.txt");
		}
	}
}
