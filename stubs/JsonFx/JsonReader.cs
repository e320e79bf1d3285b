// Replacement for JsonFx.Json's reader (the JsonFx library as Unity projects bundled it): objects
// become Dictionary<string,object>, arrays of objects Dictionary<string,object>[], other arrays
// (empty ones too) object[]. The parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static object Deserialize(string value)
		{
			using (JsonDocument doc = JsonDocument.Parse(value)) return Convert(doc.RootElement);
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array:
					object[] items = e.EnumerateArray().Select(Convert).ToArray();
					if (items.Length > 0 && items.All(i => i is Dictionary<string, object>)) return items.Cast<Dictionary<string, object>>().ToArray();
					return items;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					if (e.TryGetInt32(out int i32)) return i32;
					if (e.TryGetInt64(out long i64)) return i64;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
