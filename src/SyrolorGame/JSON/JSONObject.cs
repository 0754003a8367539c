using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Boomlagoon.JSON;

namespace SyrolorGame.JSON
{
	/// <summary>
	/// One JSON value: a string, number, object, array, boolean or null (its Type, Boomlagoon's
	/// JSONValueType).
	/// </summary>
	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public List<JSONValue> Array { get; private set; }
		public bool Boolean { get; private set; }

		public JSONValue(JSONValueType type) { Type = type; }
		public JSONValue(string str) { Type = JSONValueType.String; Str = str; }
		public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
		public JSONValue(JSONObject obj) { Type = JSONValueType.Object; Obj = obj; }
		public JSONValue(List<JSONValue> array) { Type = JSONValueType.Array; Array = array; }
		public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }

		public static implicit operator JSONValue(string str) { return str == null ? new JSONValue(JSONValueType.Null) : new JSONValue(str); }
		public static implicit operator JSONValue(double number) { return new JSONValue(number); }
		public static implicit operator JSONValue(JSONObject obj) { return obj == null ? new JSONValue(JSONValueType.Null) : new JSONValue(obj); }
		public static implicit operator JSONValue(bool boolean) { return new JSONValue(boolean); }

		public override string ToString()
		{
			switch (Type) {
			case JSONValueType.String:
				return Quote(Str);
			case JSONValueType.Number:
				return Number.ToString("R", CultureInfo.InvariantCulture);
			case JSONValueType.Object:
				return Obj.ToString();
			case JSONValueType.Array:
				var parts = new List<string>();
				foreach (JSONValue v in Array) {
					parts.Add(v.ToString());
				}
				return "[" + string.Join(",", parts) + "]";
			case JSONValueType.Boolean:
				return Boolean ? "true" : "false";
			default:
				return "null";
			}
		}

		internal static string Quote(string s)
		{
			var sb = new StringBuilder("\"");
			foreach (char c in s) {
				switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ') {
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					} else {
						sb.Append(c);
					}
					break;
				}
			}
			return sb.Append('"').ToString();
		}
	}

	/// <summary>
	/// A JSON object whose keys keep the order they were added in. GetNumber gives NaN and GetString ""
	/// when the key is absent or holds another type; Parse gives null for text that is not a JSON object.
	/// </summary>
	public class JSONObject
	{
		private readonly List<string> keys = new List<string>();
		private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		public void Add(string key, JSONValue value)
		{
			if (!values.ContainsKey(key)) {
				keys.Add(key);
			}
			values[key] = value;
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key);
		}

		public JSONValue GetValue(string key)
		{
			JSONValue value;
			return values.TryGetValue(key, out value) ? value : null;
		}

		public double GetNumber(string key)
		{
			JSONValue value = GetValue(key);
			return value != null && value.Type == JSONValueType.Number ? value.Number : double.NaN;
		}

		public string GetString(string key)
		{
			JSONValue value = GetValue(key);
			return value != null && value.Type == JSONValueType.String ? value.Str : string.Empty;
		}

		public override string ToString()
		{
			var parts = new List<string>();
			foreach (string key in keys) {
				parts.Add(JSONValue.Quote(key) + ":" + values[key]);
			}
			return "{" + string.Join(",", parts) + "}";
		}

		public static JSONObject Parse(string text)
		{
			if (string.IsNullOrEmpty(text)) {
				return null;
			}
			try {
				int at = 0;
				JSONValue value = ParseValue(text, ref at);
				SkipSpace(text, ref at);
				return at == text.Length && value.Type == JSONValueType.Object ? value.Obj : null;
			} catch (FormatException) {
				return null;
			}
		}

		static void SkipSpace(string s, ref int at)
		{
			while (at < s.Length && char.IsWhiteSpace(s[at])) {
				at++;
			}
		}

		static void Expect(string s, ref int at, char c)
		{
			SkipSpace(s, ref at);
			if (at >= s.Length || s[at] != c) {
				throw new FormatException("expected '" + c + "' at " + at);
			}
			at++;
		}

		static JSONValue ParseValue(string s, ref int at)
		{
			SkipSpace(s, ref at);
			if (at >= s.Length) {
				throw new FormatException("unexpected end");
			}
			char c = s[at];
			if (c == '{') {
				var obj = new JSONObject();
				at++;
				SkipSpace(s, ref at);
				if (at < s.Length && s[at] == '}') {
					at++;
					return obj;
				}
				while (true) {
					SkipSpace(s, ref at);
					string key = ParseString(s, ref at);
					Expect(s, ref at, ':');
					obj.Add(key, ParseValue(s, ref at));
					SkipSpace(s, ref at);
					if (at < s.Length && s[at] == ',') {
						at++;
						continue;
					}
					Expect(s, ref at, '}');
					return obj;
				}
			}
			if (c == '[') {
				var list = new List<JSONValue>();
				at++;
				SkipSpace(s, ref at);
				if (at < s.Length && s[at] == ']') {
					at++;
					return new JSONValue(list);
				}
				while (true) {
					list.Add(ParseValue(s, ref at));
					SkipSpace(s, ref at);
					if (at < s.Length && s[at] == ',') {
						at++;
						continue;
					}
					Expect(s, ref at, ']');
					return new JSONValue(list);
				}
			}
			if (c == '"') {
				return new JSONValue(ParseString(s, ref at));
			}
			if (string.CompareOrdinal(s, at, "true", 0, 4) == 0) {
				at += 4;
				return new JSONValue(true);
			}
			if (string.CompareOrdinal(s, at, "false", 0, 5) == 0) {
				at += 5;
				return new JSONValue(false);
			}
			if (string.CompareOrdinal(s, at, "null", 0, 4) == 0) {
				at += 4;
				return new JSONValue(JSONValueType.Null);
			}
			int start = at;
			while (at < s.Length && "+-0123456789.eE".IndexOf(s[at]) >= 0) {
				at++;
			}
			double number;
			if (at == start || !double.TryParse(s.Substring(start, at - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
				throw new FormatException("bad value at " + start);
			}
			return new JSONValue(number);
		}

		static string ParseString(string s, ref int at)
		{
			if (at >= s.Length || s[at] != '"') {
				throw new FormatException("expected a string at " + at);
			}
			at++;
			var sb = new StringBuilder();
			while (at < s.Length && s[at] != '"') {
				char c = s[at++];
				if (c != '\\') {
					sb.Append(c);
					continue;
				}
				if (at >= s.Length) {
					break;
				}
				char e = s[at++];
				switch (e) {
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u':
					if (at + 4 > s.Length) {
						throw new FormatException("bad escape at " + at);
					}
					sb.Append((char)Convert.ToInt32(s.Substring(at, 4), 16));
					at += 4;
					break;
				default: sb.Append(e); break;
				}
			}
			if (at >= s.Length) {
				throw new FormatException("unterminated string");
			}
			at++;
			return sb.ToString();
		}
	}
}
