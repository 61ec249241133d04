// Stand-in for Unity IAP's MiniJson (UnityEngine.Purchasing.MiniJson), handing on to System.Text.Json.
namespace UnityEngine.Purchasing
{
    public static class MiniJson
    {
        public static object JsonDecode(string json) { return MiniJsonValues.Decode(json); }
    }
}
