// Stand-in for JsonFx's reader and writer (Pathfinding.Serialization.JsonFx): the reader hands on
// to System.Text.Json (public fields included); the writer is a declaration.
namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string json) => System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
    }

    public static class JsonWriter
    {
        public static string Serialize(object value) => null;
    }
}
