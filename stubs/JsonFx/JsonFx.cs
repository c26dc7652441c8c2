// Stand-in for JsonFx's reader and writer (Pathfinding.Serialization.JsonFx): declarations.
namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string json) => default(T);
    }

    public static class JsonWriter
    {
        public static string Serialize(object value) => null;
    }
}
