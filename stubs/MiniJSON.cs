// Stands in for MiniJSON (a small JSON reader/writer), handing on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // Objects -> Dictionary<string,object>, arrays -> List<object>, integers -> long, other numbers -> double; bad JSON -> null.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    // A number without a '.' that has an exponent or is too large for long comes
                    // back as a double, where MiniJSON parses it as a long and returns 0.
                    return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(w, obj);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object o)
        {
            if (o == null) w.WriteNullValue();
            else if (o is string s) w.WriteStringValue(s);
            else if (o is bool b) w.WriteBooleanValue(b);
            else if (o is IDictionary dict)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (o is IEnumerable list)
            {
                w.WriteStartArray();
                foreach (object item in list) Write(w, item);
                w.WriteEndArray();
            }
            else if (o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint || o is long) w.WriteNumberValue(System.Convert.ToInt64(o));
            else if (o is float f) w.WriteNumberValue(f);
            else if (o is double d) w.WriteNumberValue(d);
            else if (o is decimal m) w.WriteNumberValue(m);
            else w.WriteStringValue(o.ToString());
        }
    }
}
