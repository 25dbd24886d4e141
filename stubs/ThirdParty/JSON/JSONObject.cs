// Stand-in for the JSONObject asset (ThirdParty.JSON): parses, builds and prints JSON with the members the game calls.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ThirdParty.JSON
{
	public class JSONObject
	{
		public enum Type
		{
			NULL,
			STRING,
			NUMBER,
			OBJECT,
			ARRAY,
			BOOL
		}

		public List<JSONObject> list = new List<JSONObject>();
		public List<string> keys = new List<string>();
		public string str;
		public float n;
		public long i;
		public bool b;

		private Type _type;
		private bool _isInt;

		public JSONObject()
		{
		}

		public JSONObject(Type type)
		{
			_type = type;
		}

		public JSONObject(bool value)
		{
			_type = Type.BOOL;
			b = value;
		}

		public JSONObject(Dictionary<string, JSONObject> dict)
		{
			_type = Type.OBJECT;
			foreach (var pair in dict)
			{
				keys.Add(pair.Key);
				list.Add(pair.Value);
			}
		}

		public JSONObject(string json)
		{
			var pos = 0;
			Read(json, ref pos);
		}

		public float f
		{
			get { return n; }
		}

		public bool IsNull
		{
			get { return _type == Type.NULL; }
		}

		public JSONObject this[string key]
		{
			get { return GetField(key); }
		}

		public JSONObject this[int index]
		{
			get { return list[index]; }
		}

		public JSONObject GetField(string key)
		{
			var index = keys.IndexOf(key);
			return index < 0 ? null : list[index];
		}

		public bool HasField(string key)
		{
			return keys.Contains(key);
		}

		public void AddField(string key, JSONObject value)
		{
			// The JSONObject asset, when the object is already an array, gives each existing
			// element the key "0", "1" and so on before turning it into an object; here only the
			// type changes, so keys gets no names for those elements.
			_type = Type.OBJECT;
			keys.Add(key);
			// A null value is stored here as a NULL entry, while the JSONObject asset adds nothing
			// for a null object, both here and in Add.
			list.Add(value ?? new JSONObject());
		}

		public void AddField(string key, string value)
		{
			AddField(key, StringValue(value));
		}

		public void AddField(string key, int value)
		{
			AddField(key, NumberValue(value));
		}

		public void AddField(string key, float value)
		{
			AddField(key, NumberValue(value));
		}

		public void AddField(string key, bool value)
		{
			AddField(key, new JSONObject(value));
		}

		public void Add(JSONObject value)
		{
			_type = Type.ARRAY;
			list.Add(value ?? new JSONObject());
		}

		public void Add(string value)
		{
			Add(StringValue(value));
		}

		public void Add(int value)
		{
			Add(NumberValue(value));
		}

		public void Add(float value)
		{
			Add(NumberValue(value));
		}

		public void Add(bool value)
		{
			Add(new JSONObject(value));
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			Print(sb);
			return sb.ToString();
		}

		private static JSONObject StringValue(string value)
		{
			return value == null ? new JSONObject() : new JSONObject(Type.STRING) { str = value };
		}

		private static JSONObject NumberValue(int value)
		{
			return new JSONObject(Type.NUMBER) { n = value, i = value, _isInt = true };
		}

		private static JSONObject NumberValue(float value)
		{
			return new JSONObject(Type.NUMBER) { n = value, i = (long) value };
		}

		private void Print(StringBuilder sb)
		{
			switch (_type)
			{
				case Type.STRING:
					PrintString(sb, str);
					break;
				case Type.NUMBER:
					sb.Append(_isInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString(CultureInfo.InvariantCulture));
					break;
				case Type.BOOL:
					sb.Append(b ? "true" : "false");
					break;
				case Type.OBJECT:
				case Type.ARRAY:
					var isObject = _type == Type.OBJECT;
					sb.Append(isObject ? '{' : '[');
					for (var index = 0; index < list.Count; index++)
					{
						if (index > 0)
						{
							sb.Append(',');
						}
						if (isObject)
						{
							PrintString(sb, keys[index]);
							sb.Append(':');
						}
						list[index].Print(sb);
					}
					sb.Append(isObject ? '}' : ']');
					break;
				default:
					sb.Append("null");
					break;
			}
		}

		private static void PrintString(StringBuilder sb, string value)
		{
			sb.Append('"');
			foreach (var c in value)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int) c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}

		private void Read(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			var c = s[pos];
			if (c == '{' || c == '[')
			{
				_type = c == '{' ? Type.OBJECT : Type.ARRAY;
				var end = c == '{' ? '}' : ']';
				pos++;
				SkipSpace(s, ref pos);
				if (s[pos] == end)
				{
					pos++;
					return;
				}
				while (true)
				{
					if (_type == Type.OBJECT)
					{
						SkipSpace(s, ref pos);
						keys.Add(ReadString(s, ref pos));
						SkipSpace(s, ref pos);
						Expect(s, ref pos, ':');
					}
					var child = new JSONObject();
					child.Read(s, ref pos);
					list.Add(child);
					SkipSpace(s, ref pos);
					if (s[pos] == ',')
					{
						pos++;
						continue;
					}
					Expect(s, ref pos, end);
					return;
				}
			}
			if (c == '"')
			{
				_type = Type.STRING;
				str = ReadString(s, ref pos);
				return;
			}
			var start = pos;
			while (pos < s.Length && "+-.0123456789eEtruefalsn".IndexOf(s[pos]) >= 0)
			{
				pos++;
			}
			var word = s.Substring(start, pos - start);
			if (word == "null")
			{
				return;
			}
			if (word == "true" || word == "false")
			{
				_type = Type.BOOL;
				b = word == "true";
				return;
			}
			_type = Type.NUMBER;
			var d = double.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
			n = (float) d;
			_isInt = long.TryParse(word, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i);
			if (!_isInt)
			{
				i = (long) d;
			}
		}

		private static string ReadString(string s, ref int pos)
		{
			Expect(s, ref pos, '"');
			var sb = new StringBuilder();
			while (s[pos] != '"')
			{
				var c = s[pos++];
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				c = s[pos++];
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						sb.Append((char) int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
						pos += 4;
						break;
					default: sb.Append(c); break;
				}
			}
			pos++;
			return sb.ToString();
		}

		private static void SkipSpace(string s, ref int pos)
		{
			while (char.IsWhiteSpace(s[pos]))
			{
				pos++;
			}
		}

		private static void Expect(string s, ref int pos, char c)
		{
			if (s[pos] != c)
			{
				throw new System.FormatException("JSON: '" + c + "' expected at " + pos);
			}
			pos++;
		}
	}
}
