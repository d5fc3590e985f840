// Stand-in for UnityEngine.PlayerPrefs (Unity engine): kept in PlayerPrefs.json under Application.persistentDataPath, reloaded when that folder changes.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                var path = FilePath;
                if (values == null || path != loadedFrom)
                {
                    loadedFrom = path;
                    values = new Dictionary<string, object>();
                    if (File.Exists(path))
                        foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)))
                            values[kv.Key] = kv.Value is long l ? (int)l : kv.Value;
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));

        internal static void ClearCache() => values = null;
    }
}
