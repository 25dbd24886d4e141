// Stand-in for NGUI (Localization): the CSV table of the "Localization" text asset (KEY,English,Russian,... then a key a
// line); Get answers the selected language's text, or the key itself when missing; the language is kept in PlayerPrefs,
// and a change of language refreshes every UILocalize.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace NGUI.Scripts.Internal
{
	public static class Localization
	{
		private static List<string> _languages;
		private static Dictionary<string, List<string>> _table;

		public static string language
		{
			get
			{
				Load();
				return PlayerPrefs.GetString("Language", _languages[0]);
			}
			set
			{
				PlayerPrefs.SetString("Language", value);
				foreach (var localize in Object.FindObjectsOfType<UI.UILocalize>())
				{
					localize.OnLocalize();
				}
			}
		}

		public static string Get(string key)
		{
			string current = language;
			int column = _languages.IndexOf(current);
			List<string> values;
			if (key != null && _table.TryGetValue(key, out values) && column >= 0 && column < values.Count && values[column].Length > 0)
			{
				return values[column];
			}

			return key;
		}

		private static void Load()
		{
			if (_table != null)
			{
				return;
			}

			_table = new Dictionary<string, List<string>>();
			string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
			_languages = ParseLine(lines[0].TrimEnd('\r'));
			_languages.RemoveAt(0);
			for (int i = 1; i < lines.Length; i++)
			{
				var values = ParseLine(lines[i].TrimEnd('\r'));
				string key = values[0];
				values.RemoveAt(0);
				_table[key] = values;
			}
		}

		private static List<string> ParseLine(string line)
		{
			var fields = new List<string>();
			var field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted)
				{
					if (c != '"')
					{
						field.Append(c);
					}
					else if (i + 1 < line.Length && line[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == ',')
				{
					fields.Add(field.ToString());
					field.Length = 0;
				}
				else
				{
					field.Append(c);
				}
			}

			fields.Add(field.ToString());
			return fields;
		}
	}
}
