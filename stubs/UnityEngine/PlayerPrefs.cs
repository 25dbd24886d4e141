// Stand-in for Unity's PlayerPrefs (UnityEngine): typed keys kept in a JSON file, prefs.json, under
// Application.persistentDataPath; Save writes the file (quitting saves too).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
				{
					var file = FilePath;
					_values = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
						: new Dictionary<string, string>();
				}

				return _values;
			}
		}

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "prefs.json"); }
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static void Save()
		{
			if (_values != null)
			{
				File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
			}
		}

		internal static void Reload()
		{
			_values = null;
		}
	}
}
