// Stand-in for the XG push SDK's MiniJSON (XGSDKMiniJSON.Json), handing on to System.Text.Json.
// Deserialize gives Dictionary<string, object> for objects, List<object> for arrays, long or
// double for numbers, and null when the text is not JSON.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Pathfinding.Serialization.JsonFx;

namespace XGSDKMiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return ToValue(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType());
        }

        static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => ToValue(p.Value));
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(ToValue).ToList();
                default:
                    return JsonReader.Plain(e);
            }
        }
    }
}
