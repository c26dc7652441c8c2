// Stand-in for the XG push SDK's MiniJSON (XGSDKMiniJSON.Json): declarations.
namespace XGSDKMiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) => null;
        public static string Serialize(object obj) => null;
    }
}
