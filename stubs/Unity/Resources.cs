// Stand-in for UnityEngine.Resources (Unity engine): loads from <output>/Resources/ (ScriptableObjects from JSON, TextAssets from text files, EngineHost.RegisterPrefab prefabs, art as blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".xml", ".bytes" };
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, null);

        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var hit) && hit) return hit;
            var obj = LoadNew(path, type);
            if (obj != null) cache[(path, type)] = obj;
            return obj;
        }

        static Object LoadNew(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            if (type == null || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (EngineHost.prefabs.TryGetValue(path, out var prefab) && prefab)
                    return type == null || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
                if (type == null && File.Exists(file + ".json"))
                {
                    var script = JObject.Parse(File.ReadAllText(file + ".json"))["m_Script"]?.ToString();
                    var soType = script == null ? null : FindType(script);
                    return soType != null ? LoadScriptable(file + ".json", soType, path) : LoadNew(path, typeof(TextAsset));
                }
                if (type == null && textExtensions.Any(e => File.Exists(file + e))) return LoadNew(path, typeof(TextAsset));
                var go = EngineHost.CreatePrefab(Path.GetFileName(path));
                return type == null || type == typeof(GameObject) ? go : go.AddComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (File.Exists(file + ".json")) return LoadScriptable(file + ".json", type, path);
                bool art = type.Assembly == typeof(Resources).Assembly || type.Assembly.GetName().Name == "Plugins";
                return art ? Placeholder(path, type) : null;
            }
            if (type == typeof(TextAsset))
            {
                var ext = textExtensions.FirstOrDefault(e => File.Exists(file + e));
                return ext == null ? null : new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
            }
            return Placeholder(path, type);
        }

        static Object Placeholder(string path, Type type)
        {
            var o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileName(path);
            return o;
        }

        static Object LoadScriptable(string file, Type type, string path)
        {
            var so = ScriptableObject.CreateInstance(type);
            so.name = Path.GetFileName(path);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            return so;
        }

        static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(t => t.FullName == name || t.Name == name);

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            var names = Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta"))
                .Select(f => Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/'))
                .Distinct().OrderBy(n => n, StringComparer.Ordinal);
            return names.Select(n => Load(n, typeof(T)) as T).Where(o => o != null).ToArray();
        }

        internal static void ClearCache() => cache.Clear();
    }
}
