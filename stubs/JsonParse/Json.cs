// Stand-in for MiniJSON (JsonParse.Json): objects as Dictionary<string, object>, arrays as List<object>, integers as long, other numbers as double; parsing and writing handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonParse
{
    public static class Json
    {
        /// <summary>Parses a JSON text; null when the text is null or not valid JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                // JsonDocument.Parse rejects any text after the first value, so such input gives
                // null here, where MiniJSON returns the first value and ignores the rest.
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>Writes IDictionary, IList, string, bool, numbers and null as JSON, and any other object as its ToString() string.</summary>
        public static string Serialize(object obj)
        {
            JsonWriterOptions options = new JsonWriterOptions();
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                    Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        table[p.Name] = Convert(p.Value);
                    return table;
                case JsonValueKind.Array:
                    List<object> array = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                        array.Add(Convert(item));
                    return array;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    long l;
                    // An integer too big for long falls through to a double here, where MiniJSON
                    // gives 0 for it because its Int64.TryParse fails.
                    if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l))
                        return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            if (value == null)
            {
                w.WriteNullValue();
            }
            else if (value is string)
            {
                w.WriteStringValue((string)value);
            }
            else if (value is bool)
            {
                w.WriteBooleanValue((bool)value);
            }
            else if (value is IList)
            {
                w.WriteStartArray();
                foreach (object item in (IList)value)
                    Write(w, item);
                w.WriteEndArray();
            }
            else if (value is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (value is char)
            {
                w.WriteStringValue(value.ToString());
            }
            else if (value is float)
            {
                // As MiniJSON: the number's round-trip text as it is (NaN and Infinity included).
                w.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture), true);
            }
            else if (value is double || value is decimal)
            {
                w.WriteRawValue(System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture), true);
            }
            else if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort)
            {
                w.WriteNumberValue(System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (value is ulong)
            {
                w.WriteNumberValue((ulong)value);
            }
            else
            {
                w.WriteStringValue(value.ToString());
            }
        }
    }
}
