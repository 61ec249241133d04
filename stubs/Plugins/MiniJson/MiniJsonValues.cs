// Part of the MiniJSON stand-ins (Facebook.MiniJSON, UnityEngine.Purchasing.MiniJson): JSON text <-> Dictionary/List/long/double/string/bool via System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

internal static class MiniJsonValues
{
    // Returns null when the text is not valid JSON, as MiniJSON does.
    public static object Decode(string json)
    {
        if (json == null) return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return FromElement(doc.RootElement);
        }
        catch (JsonException) { return null; }
    }

    static object FromElement(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var dict = new Dictionary<string, object>();
                foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = FromElement(p.Value);
                return dict;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(FromElement(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number:
                string raw = e.GetRawText();
                // Integer text that overflows long, or that has an exponent, comes back here as a
                // double, while MiniJSON checks only for '.' and its failed long parse gives 0.
                if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out long l)) return l;
                return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string Encode(object value)
    {
        var buffer = new System.IO.MemoryStream();
        using (var w = new Utf8JsonWriter(buffer, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) Write(w, value);
        return System.Text.Encoding.UTF8.GetString(buffer.ToArray());
    }

    static void Write(Utf8JsonWriter w, object v)
    {
        switch (v)
        {
            case null: w.WriteNullValue(); break;
            case string s: w.WriteStringValue(s); break;
            case char c: w.WriteStringValue(c.ToString()); break;
            case bool b: w.WriteBooleanValue(b); break;
            case IDictionary d:
                w.WriteStartObject();
                foreach (DictionaryEntry kv in d) { w.WritePropertyName(kv.Key.ToString()); Write(w, kv.Value); }
                w.WriteEndObject();
                break;
            case IEnumerable list:
                w.WriteStartArray();
                foreach (object item in list) Write(w, item);
                w.WriteEndArray();
                break;
            case float f: w.WriteNumberValue(f); break;
            case double dbl: w.WriteNumberValue(dbl); break;
            case decimal m: w.WriteNumberValue(m); break;
            case IFormattable n when v.GetType().IsPrimitive: w.WriteRawValue(n.ToString(null, CultureInfo.InvariantCulture)); break;
            default: w.WriteStringValue(v.ToString()); break;
        }
    }
}
