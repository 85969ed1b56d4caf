// Stand-in for Prime31's core helpers (Json, the dictionaryFromJson extension, P31Error), on System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Prime31
{
    public class P31Error { public string message { get; set; } }

    public static class Json
    {
        public static string encode(object obj) { return JsonSerializer.Serialize(obj); }

        internal static object Plain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }

    public static class JsonExtensions
    {
        public static Dictionary<string, object> dictionaryFromJson(this string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return Json.Plain(doc.RootElement) as Dictionary<string, object>;
        }
    }
}
