/*
 * Converts between JSON text and plain .NET values using System.Text.Json. jsonEncode walks the
 * value recursively through writeValue, choosing one JSON token for each runtime type, while
 * jsonDecode parses the text into a JsonDocument and rebuilds it element by element with
 * readValue.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// JSON text to and from plain collections: a JSON object is a Hashtable, an array an ArrayList,
/// a whole number a long (a double when it does not fit or has a fraction). A nested model travels
/// as a JSON string inside the JSON, so it is encoded and decoded as a plain string here.
/// </summary>
public static class OGJsonHelper
{
    private static readonly JsonWriterOptions _writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static string jsonEncode(object json)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // The writer is disposed first, which flushes its buffered bytes into the stream;
            // reading the stream before that could return incomplete text.
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, _writerOptions))
            {
                writeValue(writer, json);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    /// <summary>
    /// Returns null for text that is not JSON.
    /// </summary>
    public static object jsonDecode(string json)
    {
        // A null input returns null without any parsing.
        if (json == null)
            return null;

        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return readValue(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            // Text that fails to parse raises JsonException, and it becomes null here; other
            // exceptions are not caught.
            return null;
        }
    }

    private static void writeValue(Utf8JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else if (value is string)
        {
            writer.WriteStringValue((string)value);
        }
        else if (value is bool)
        {
            writer.WriteBooleanValue((bool)value);
        }
        else if (value is IDictionary)
        {
            // IDictionary is checked before IList, so a type that is both is written as an object,
            // with each key turned into its name through ToString.
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                writer.WritePropertyName(entry.Key.ToString());
                writeValue(writer, entry.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is IList)
        {
            writer.WriteStartArray();
            foreach (object item in (IList)value)
            {
                writeValue(writer, item);
            }
            writer.WriteEndArray();
        }
        else if (value is float)
        {
            writer.WriteNumberValue((float)value);
        }
        else if (value is double)
        {
            writer.WriteNumberValue((double)value);
        }
        else if (value is decimal)
        {
            writer.WriteNumberValue((decimal)value);
        }
        else if (value is ulong)
        {
            // ulong has its own case because values above long.MaxValue would overflow
            // Convert.ToInt64 in the case below.
            writer.WriteNumberValue((ulong)value);
        }
        else if (value is int || value is long || value is short || value is byte || value is sbyte || value is uint || value is ushort)
        {
            // The remaining integer types all fit in a long; uint's largest value, 4294967295, for
            // example, is written unchanged.
            writer.WriteNumberValue(Convert.ToInt64(value));
        }
        else
        {
            // chars, enums and anything else go out as their text
            writer.WriteStringValue(value.ToString());
        }
    }

    private static object readValue(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    // If a property name appears twice in the JSON, the later value overwrites the
                    // earlier one in the Hashtable.
                    table[property.Name] = readValue(property.Value);
                }
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(readValue(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                long whole;
                // Example: 42 returns the long 42, while 3.5 fails TryGetInt64 and is read as the
                // double 3.5.
                if (element.TryGetInt64(out whole))
                    return whole;
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                // JSON null, and any other kind of value not handled above, becomes null.
                return null;
        }
    }
}
