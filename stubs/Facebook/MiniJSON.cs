// Stands in for the Facebook SDK's Facebook.MiniJSON.Json: the same JSON conversion as the MiniJSON stand-in.
namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>See global::MiniJSON.Json.Deserialize.</summary>
        public static object Deserialize(string json) => global::MiniJSON.Json.Deserialize(json);

    }
}
