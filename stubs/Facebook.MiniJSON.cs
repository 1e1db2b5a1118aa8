// Stands in for Facebook.MiniJSON (the JSON helper shipped with the Facebook SDK for Unity),
// handing on to System.Text.Json. Objects come back as Dictionary<string, object>, arrays as
// List<object>, numbers as long (or double when not whole), strings, bools and null.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            using (JsonDocument doc = JsonDocument.Parse(json))
                return ToObject(doc.RootElement);
        }

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
