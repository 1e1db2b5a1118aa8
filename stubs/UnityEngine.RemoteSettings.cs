// Stands in for Unity Remote Settings (UnityEngine.RemoteSettings). ForceUpdate loads the values
// from a local flat JSON object file (path in env REMOTE_SETTINGS; no file, no values) and raises
// Updated. Getters answer from what was loaded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;

        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static void ForceUpdate()
        {
            var loaded = new Dictionary<string, object>();
            string path = Environment.GetEnvironmentVariable("REMOTE_SETTINGS");
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        switch (p.Value.ValueKind)
                        {
                            case JsonValueKind.Number: loaded[p.Name] = p.Value.GetDouble(); break;
                            case JsonValueKind.True: loaded[p.Name] = true; break;
                            case JsonValueKind.False: loaded[p.Name] = false; break;
                            default: loaded[p.Name] = p.Value.ToString(); break;
                        }
                    }
                }
            }
            values = loaded;

            var list = new List<string>();
            foreach (var p in values) list.Add(p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            // The loaded values are printed to the console, which Unity's RemoteSettings does not
            // do.
            Debug.Log("[RemoteSettings] updated {" + string.Join(", ", list) + "}");
            // Updated is raised before ForceUpdate returns, whereas Unity raises it later, once
            // the server has answered.
            Updated?.Invoke();
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : defaultValue;
        }
    }
}
