using LitJson;

namespace SyrolorGame.JSON
{
	/// <summary>
	/// A JSON object, parsed and written by LitJson; its keys keep the order they were added in. GetNumber
	/// gives NaN and GetString "" when the key is absent or holds another type; Parse gives null for text
	/// that is not a JSON object.
	/// </summary>
	public class JSONObject
	{
		private readonly JsonData data;

		public JSONObject()
		{
			data = new JsonData();
			data.SetJsonType(JsonType.Object);
		}

		private JSONObject(JsonData data)
		{
			this.data = data;
		}

		public void Add(string key, JsonData value)
		{
			data[key] = value;
		}

		public double GetNumber(string key)
		{
			JsonData value = data.ContainsKey(key) ? data[key] : null;
			if (value == null) {
				return double.NaN;
			}
			return value.IsInt ? (int)value : value.IsLong ? (long)value : value.IsDouble ? (double)value : double.NaN;
		}

		public string GetString(string key)
		{
			JsonData value = data.ContainsKey(key) ? data[key] : null;
			return value != null && value.IsString ? (string)value : string.Empty;
		}

		public override string ToString()
		{
			return data.ToJson();
		}

		public static JSONObject Parse(string text)
		{
			if (string.IsNullOrEmpty(text)) {
				return null;
			}
			try {
				JsonData data = JsonMapper.ToObject(text);
				return data != null && data.IsObject ? new JSONObject(data) : null;
			} catch (JsonException) {
				return null;
			}
		}
	}
}
