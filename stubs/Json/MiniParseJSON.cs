// Stand-in for the MiniParseJSON helper used by the game: written from its callers here, handing on to System.Text.Json.
using System.Collections;
using System.Globalization;
using System.Text.Json;

/// <summary>
/// Decodes JSON text into plain objects: objects become Hashtable, arrays ArrayList, numbers double,
/// strings string, true/false bool and null null. Text that is not valid JSON gives null.
/// </summary>
public static class MiniParseJSON {

	public static object JsonDecode(string json) {
		if (json == null) return null;
		try {
			using (JsonDocument doc = JsonDocument.Parse(json.TrimStart('\uFEFF')))
				return Convert(doc.RootElement);
		} catch (JsonException) {
			return null;
		}
	}

	static object Convert(JsonElement e) {
		switch (e.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				// A repeated key keeps its last value.
				foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			// A plain double: its ToString() and the callers' float.Parse/int.Parse use the same
			// culture, so the value reads back. Out-of-range numbers become +/-Infinity.
			case JsonValueKind.Number:
				double d;
				return e.TryGetDouble(out d) ? d : double.Parse(e.GetRawText(), NumberStyles.Float, CultureInfo.InvariantCulture);
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
