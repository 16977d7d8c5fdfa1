// Stands in for MiniJSON (namespace MiniJSON, class Json): JSON text to and from plain objects, via System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Object → Dictionary&lt;string, object&gt;, array → List&lt;object&gt;, whole number → long,
        /// fraction → double, string, bool, null. Text that is not JSON → null.</summary>
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                using (var doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (var v in e.EnumerateArray()) l.Add(Convert(v));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long n) ? n : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>Dictionaries (IDictionary), lists (IList and other sequences), strings, numbers, bools
        /// and null to JSON text; anything else is written as its ToString() text.</summary>
        public static string Serialize(object obj)
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object o)
        {
            switch (o)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case char c: w.WriteStringValue(c.ToString()); break;
                case bool b: w.WriteBooleanValue(b); break;
                case Enum en: w.WriteStringValue(en.ToString()); break;
                case float f when float.IsFinite(f): w.WriteNumberValue(f); break;
                case double db when double.IsFinite(db): w.WriteNumberValue(db); break;
                // A NaN or infinite float or double is written as null in this stub, while
                // MiniJSON writes the number's round-trip ("R") text without quotes.
                case float or double: w.WriteNullValue(); break;
                case decimal m: w.WriteNumberValue(m); break;
                case ulong u: w.WriteNumberValue(u); break;
                case sbyte or byte or short or ushort or int or uint or long:
                    w.WriteNumberValue(System.Convert.ToInt64(o, CultureInfo.InvariantCulture)); break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry kv in dict)
                    {
                        w.WritePropertyName(kv.Key.ToString());
                        Write(w, kv.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IEnumerable seq:
                    w.WriteStartArray();
                    foreach (var item in seq) Write(w, item);
                    w.WriteEndArray();
                    break;
                default: w.WriteStringValue(o.ToString()); break;
            }
        }
    }
}
