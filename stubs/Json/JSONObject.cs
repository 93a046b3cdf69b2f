// Stand-in for the JSONObject helper used by the game: written from its callers here, printing through System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// A JSON value built in code and printed as JSON text. Children are kept by reference, so a child
/// changed after it was added is printed with its changes. new JSONObject() is an empty object.
/// </summary>
public class JSONObject {

	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	Type type;
	object value;                                          // string, float, int or bool for scalars
	readonly List<string> keys = new List<string>();       // OBJECT only, parallel to items
	readonly List<JSONObject> items = new List<JSONObject>();

	public JSONObject() : this(Type.OBJECT) { }

	public JSONObject(Type t) { type = t; }

	JSONObject(Type t, object v) { type = t; value = v; }

	// ARRAY: appends. An empty OBJECT turns into an ARRAY on the first Add.
	public void Add(JSONObject obj) { Become(Type.ARRAY); items.Add(obj ?? new JSONObject(Type.NULL)); }
	public void Add(string val) { Add(Str(val)); }

	// OBJECT: appends a field, even if the name is already there (SetField replaces instead).
	public void AddField(string name, JSONObject obj) { Become(Type.OBJECT); keys.Add(name); items.Add(obj ?? new JSONObject(Type.NULL)); }
	public void AddField(string name, string val) { AddField(name, Str(val)); }
	public void AddField(string name, float val) { AddField(name, new JSONObject(Type.NUMBER, val)); }
	public void AddField(string name, int val) { AddField(name, new JSONObject(Type.NUMBER, val)); }
	public void AddField(string name, bool val) { AddField(name, new JSONObject(Type.BOOL, val)); }

	// OBJECT: replaces the first field with this name, or adds it if missing.
	public void SetField(string name, int val) {
		int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
		if (i < 0) AddField(name, val);
		else items[i] = new JSONObject(Type.NUMBER, val);
	}

	/// <summary>JSON text, compact or indented. Numbers use invariant culture.</summary>
	public string Print(bool pretty = false) {
		using (MemoryStream stream = new MemoryStream()) {
			JsonWriterOptions options = new JsonWriterOptions { Indented = pretty, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options)) Write(writer);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	static JSONObject Str(string s) { return s == null ? new JSONObject(Type.NULL) : new JSONObject(Type.STRING, s); }

	void Become(Type t) {
		if (type == t) return;
		if (items.Count > 0 || (type != Type.OBJECT && type != Type.ARRAY && type != Type.NULL))
			throw new InvalidOperationException("JSONObject of type " + type + " cannot be used as " + t);
		type = t;
	}

	void Write(Utf8JsonWriter w) {
		if (value == null && type != Type.OBJECT && type != Type.ARRAY) { w.WriteNullValue(); return; }
		switch (type) {
			case Type.OBJECT:
				w.WriteStartObject();
				for (int i = 0; i < items.Count; i++) { w.WritePropertyName(keys[i]); items[i].Write(w); }
				w.WriteEndObject();
				break;
			case Type.ARRAY:
				w.WriteStartArray();
				foreach (JSONObject item in items) item.Write(w);
				w.WriteEndArray();
				break;
			case Type.STRING: w.WriteStringValue((string)value); break;
			case Type.BOOL: w.WriteBooleanValue((bool)value); break;
			case Type.NUMBER:
				if (value is int) w.WriteNumberValue((int)value);
				else {
					float f = (float)value;
					// JSON has no NaN/Infinity, so those are written as null (the loader then skips
					// the key and keeps the current value).
					if (float.IsFinite(f)) w.WriteNumberValue(f);
					else w.WriteNullValue();
				}
				break;
			default: w.WriteNullValue(); break;
		}
	}
}
