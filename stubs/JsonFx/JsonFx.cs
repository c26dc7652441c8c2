// Stand-in for JsonFx's reader and writer (Pathfinding.Serialization.JsonFx), handing on to
// System.Text.Json. Read as a Hashtable (or object), JSON objects become Hashtables, arrays
// object[], numbers long or double; other types are read by their public fields.
using System.Collections;
using System.Linq;
using System.Text.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T Deserialize<T>(string json)
        {
            if (typeof(T) != typeof(Hashtable) && typeof(T) != typeof(object))
            {
                return JsonSerializer.Deserialize<T>(json, Options);
            }
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return (T)ToValue(doc.RootElement);
            }
        }

        static object ToValue(JsonElement e)
        {
            if (e.ValueKind == JsonValueKind.Object)
            {
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    table[p.Name] = ToValue(p.Value);
                }
                return table;
            }
            return e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(ToValue).ToArray() : Plain(e);
        }

        /// <summary>A JSON string, number (long or double), true, false or null as its C# value.</summary>
        internal static object Plain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), JsonReader.Options);
        }
    }
}
