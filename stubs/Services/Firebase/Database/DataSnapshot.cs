// Stand-in for Firebase.Database.DataSnapshot (Firebase SDK): a copy of a node of the local tree; whole numbers read as long, objects as dictionaries, index-keyed objects as lists.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DataSnapshot
    {
        readonly JToken node;
        readonly List<string> order;

        internal DataSnapshot(string key, JToken node, List<string> order = null)
        {
            Key = key;
            this.node = node?.DeepClone();
            this.order = order;
        }

        public string Key { get; }
        public bool Exists => node != null;
        public object Value => ToValue(node);
        public bool HasChildren => node is JObject obj && obj.HasValues;

        public IEnumerable<DataSnapshot> Children
        {
            get
            {
                if (!(node is JObject obj)) return Enumerable.Empty<DataSnapshot>();
                var keys = order ?? obj.Properties().Select(p => p.Name).OrderBy(k => k, KeyOrder.Instance).ToList();
                return keys.Select(k => new DataSnapshot(k, obj[k])).ToList();
            }
        }

        public DataSnapshot Child(string path)
        {
            var child = node;
            foreach (var key in LocalDatabase.Keys(path)) child = (child as JObject)?[key];
            return new DataSnapshot(LocalDatabase.Keys(path).LastOrDefault(), child);
        }

        public bool HasChild(string path) => Child(path).Exists;

        public string GetRawJsonValue() => node?.ToString(Formatting.None);

        static object ToValue(JToken token)
        {
            switch (token)
            {
                case null: return null;
                case JObject obj:
                    var keys = obj.Properties().Select(p => p.Name).ToList();
                    var indices = keys.Select(k => int.TryParse(k, out var i) && i >= 0 ? i : -1).ToList();
                    if (indices.All(i => i >= 0) && indices.Max() < 2 * keys.Count)
                    {
                        var list = new List<object>(new object[indices.Max() + 1]);
                        for (int n = 0; n < keys.Count; n++) list[indices[n]] = ToValue(obj[keys[n]]);
                        return list;
                    }
                    return keys.ToDictionary(k => k, k => ToValue(obj[k]));
                case JValue value when value.Type == JTokenType.Float:
                    var d = (double)value;
                    return d == System.Math.Floor(d) && System.Math.Abs(d) < 9e15 ? (object)(long)d : d;
                case JValue value when value.Type == JTokenType.Integer:
                    return (long)value;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
