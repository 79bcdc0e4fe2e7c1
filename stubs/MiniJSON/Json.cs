// Stands in for the MiniJSON copy shipped in the AnyThinkAds SDK (AnyThinkAds.ThirdParty.MiniJSON):
// Serialize writes an object graph (dictionaries, lists, strings, numbers, booleans) as JSON text; it
// hands on to System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace AnyThinkAds.ThirdParty.MiniJSON
{
    public static class Json
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, s_Options);
        }
    }
}
