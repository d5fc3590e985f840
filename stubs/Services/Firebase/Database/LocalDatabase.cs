// Stand-in for the Firebase Realtime Database service (Firebase SDK): one JSON tree per device, in memory and in <persistentDataPath>/firebase_database.json, with ValueChanged listeners.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServiceStandIns;

namespace Firebase.Database
{
    internal sealed class LocalDatabase
    {
        static readonly PerDevice<LocalDatabase> device = new PerDevice<LocalDatabase>(folder => new LocalDatabase(folder));
        public static LocalDatabase Current => device.Get();

        sealed class Listener
        {
            public Query Query;
            public EventHandler<ValueChangedEventArgs> Handler;
            public string Delivered;
        }

        readonly string file;
        readonly List<Listener> listeners = new List<Listener>();
        JObject root;

        LocalDatabase(string folder)
        {
            file = Path.Combine(folder, "firebase_database.json");
            root = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        }

        public static string[] Keys(string path) => (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);

        public static string Join(string path, string child) => string.Join("/", Keys(path).Concat(Keys(child)));

        public JToken Get(string path)
        {
            JToken node = root;
            foreach (var key in Keys(path))
            {
                node = (node as JObject)?[key];
                if (node == null) return null;
            }
            return node;
        }

        /// <summary>Writes each (path, value) pair (a null value removes the node), saves the tree and tells the listeners once.</summary>
        public void Write(params (string path, JToken value)[] writes)
        {
            foreach (var (path, value) in writes) Set(Keys(path), Normalize(value));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, root.ToString(Formatting.Indented));
            foreach (var listener in listeners.ToArray())
                if (writes.Any(w => Related(listener.Query.Path, w.path))) Deliver(listener, false);
        }

        void Set(string[] keys, JToken value)
        {
            if (keys.Length == 0) { root = value as JObject ?? new JObject(); return; }
            var parents = new List<JObject> { root };
            for (int i = 0; i < keys.Length - 1; i++)
            {
                var parent = parents[i];
                if (!(parent[keys[i]] is JObject next))
                {
                    if (value == null) return;
                    parent[keys[i]] = next = new JObject();
                }
                parents.Add(next);
            }
            if (value == null) parents[keys.Length - 1].Remove(keys[keys.Length - 1]);
            else parents[keys.Length - 1][keys[keys.Length - 1]] = value;
            for (int i = keys.Length - 1; i > 0 && !parents[i].HasValues; i--) parents[i - 1].Remove(keys[i - 1]);
        }

        /// <summary>Firebase keeps no arrays, nulls or empty objects: arrays become objects keyed "0", "1", ...</summary>
        static JToken Normalize(JToken token)
        {
            switch (token)
            {
                case null: return null;
                case JArray array:
                    var indexed = new JObject();
                    for (int i = 0; i < array.Count; i++) indexed[i.ToString()] = array[i];
                    return Normalize(indexed);
                case JObject obj:
                    var result = new JObject();
                    foreach (var p in obj.Properties())
                    {
                        var child = Normalize(p.Value);
                        if (child != null) result[p.Name] = child;
                    }
                    return result.HasValues ? result : null;
                default:
                    return token.Type == JTokenType.Null || token.Type == JTokenType.Undefined ? null : token.DeepClone();
            }
        }

        static bool Related(string a, string b)
        {
            var x = Keys(a);
            var y = Keys(b);
            return x.Zip(y, (p, q) => p == q).All(same => same);
        }

        public void Listen(Query query, EventHandler<ValueChangedEventArgs> handler)
        {
            var listener = new Listener { Query = query, Handler = handler };
            listeners.Add(listener);
            Deliver(listener, true);
        }

        public void Unlisten(Query query, EventHandler<ValueChangedEventArgs> handler)
        {
            var listener = listeners.FirstOrDefault(l => l.Query.Spec == query.Spec && l.Handler == handler);
            if (listener != null) listeners.Remove(listener);
        }

        void Deliver(Listener listener, bool first)
        {
            var snapshot = listener.Query.Snapshot();
            var json = snapshot.GetRawJsonValue() ?? "null";
            if (!first && json == listener.Delivered) return;
            listener.Delivered = json;
            NextFrame.Post(() =>
            {
                if (listeners.Contains(listener)) listener.Handler(listener.Query, new ValueChangedEventArgs(snapshot));
            });
        }
    }
}
