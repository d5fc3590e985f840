// Stand-in for UnityEngine.RemoteSettings (Unity engine service): key-values from the JSON file GAME_REMOTE_SETTINGS names, else <output>/Resources/RemoteSettings.json.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        static JObject values;
        static string loadedFrom;

        static JToken Value(string key)
        {
            var path = Environment.GetEnvironmentVariable("GAME_REMOTE_SETTINGS");
            if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "Resources", "RemoteSettings.json");
            if (values == null || path != loadedFrom)
            {
                loadedFrom = path;
                values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            }
            return values[key];
        }

        public static bool GetBool(string key, bool defaultValue = false) => Value(key)?.ToObject<bool>() ?? defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Value(key)?.ToObject<int>() ?? defaultValue;
        public static string GetString(string key, string defaultValue = "") => Value(key)?.ToString() ?? defaultValue;
    }
}
