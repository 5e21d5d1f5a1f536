// Stand-in for the MiniJSON plug-in: JSON handed on to System.Text.Json. Not MiniJSON's code.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON {
	// Objects are Dictionary<string, object>, arrays List<object>, integers long, other numbers
	// double; invalid text gives null.
	public static class Json {
		public static object Deserialize(string json) {
			if (json == null) return null;
			try {
				using (JsonDocument d = JsonDocument.Parse(json)) return Value(d.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Value(JsonElement e) {
			switch (e.ValueKind) {
				// A repeated key makes ToDictionary throw an ArgumentException, which the catch
				// does not take, unlike MiniJSON, which keeps the last value.
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj) {
			using (MemoryStream s = new MemoryStream()) {
				using (Utf8JsonWriter w = new Utf8JsonWriter(s, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) Write(w, obj);
				return Encoding.UTF8.GetString(s.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object v) {
			switch (v) {
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case float f: w.WriteNumberValue(f); break;
				case double d: w.WriteNumberValue(d); break;
				case decimal m: w.WriteNumberValue(m); break;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry e in dict) { w.WritePropertyName(e.Key.ToString()); Write(w, e.Value); }
					w.WriteEndObject();
					break;
				case IEnumerable list:
					w.WriteStartArray();
					foreach (object o in list) Write(w, o);
					w.WriteEndArray();
					break;
				default:
					if (v.GetType().IsPrimitive && !(v is char)) w.WriteNumberValue(Convert.ToDecimal(v));
					else w.WriteStringValue(v.ToString());
					break;
			}
		}
	}
}
