// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON.Json), handing on to System.Text.Json.
namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return MiniJsonValues.Decode(json); }
        public static string Serialize(object obj) { return MiniJsonValues.Encode(obj); }
    }
}
