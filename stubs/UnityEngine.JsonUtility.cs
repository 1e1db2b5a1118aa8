// Stands in for UnityEngine.JsonUtility, handing on to System.Text.Json with public fields
// included (as Unity reads the public fields of [Serializable] classes).
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
