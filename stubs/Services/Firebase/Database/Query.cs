// Stand-in for Firebase.Database.Query (Firebase SDK): OrderByChild, StartAt, LimitToFirst/Last, GetValueAsync and ValueChanged over the local tree.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class Query
    {
        internal readonly string Path;
        string orderBy;
        JToken startAt;
        int first, last;

        internal Query(string path) { Path = string.Join("/", LocalDatabase.Keys(path)); }

        internal string Spec => $"{Path}|{orderBy}|{startAt}|{first}|{last}";

        Query With(Action<Query> change)
        {
            var query = new Query(Path) { orderBy = orderBy, startAt = startAt, first = first, last = last };
            change(query);
            return query;
        }

        public Query OrderByChild(string path) => With(q => q.orderBy = path);
        public Query StartAt(double value) => With(q => q.startAt = new JValue(value));
        public Query LimitToFirst(int limit) => With(q => q.first = limit);
        public Query LimitToLast(int limit) => With(q => q.last = limit);

        public FirebaseTask<DataSnapshot> GetValueAsync() => FirebaseTask.FromResult(Snapshot());

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add => LocalDatabase.Current.Listen(this, value);
            remove => LocalDatabase.Current.Unlisten(this, value);
        }

        internal DataSnapshot Snapshot()
        {
            var node = LocalDatabase.Current.Get(Path);
            var key = LocalDatabase.Keys(Path).LastOrDefault();
            if (orderBy == null && startAt == null && first == 0 && last == 0) return new DataSnapshot(key, node);
            IEnumerable<JProperty> children = (node as JObject)?.Properties() ?? Enumerable.Empty<JProperty>();
            Func<JProperty, JToken> sortValue = p => orderBy == null ? null : (p.Value as JObject)?.SelectToken(orderBy.Replace('/', '.'));
            var sorted = children.OrderBy(p => sortValue(p), ValueOrder.Instance).ThenBy(p => p.Name, KeyOrder.Instance).ToList();
            if (startAt != null) sorted = sorted.Where(p => ValueOrder.Instance.Compare(sortValue(p), startAt) >= 0).ToList();
            if (first > 0) sorted = sorted.Take(first).ToList();
            if (last > 0) sorted = sorted.Skip(Math.Max(0, sorted.Count - last)).ToList();
            if (sorted.Count == 0) return new DataSnapshot(key, null);
            return new DataSnapshot(key, new JObject(sorted.Select(p => new JProperty(p.Name, p.Value))), sorted.Select(p => p.Name).ToList());
        }
    }

    /// <summary>Firebase's order of values: missing, false, true, numbers, strings, objects.</summary>
    internal sealed class ValueOrder : IComparer<JToken>
    {
        public static readonly ValueOrder Instance = new ValueOrder();

        static int Rank(JToken t) => t == null ? 0
            : t.Type == JTokenType.Boolean ? ((bool)t ? 2 : 1)
            : t.Type == JTokenType.Integer || t.Type == JTokenType.Float ? 3
            : t.Type == JTokenType.String ? 4 : 5;

        public int Compare(JToken a, JToken b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb) return ra.CompareTo(rb);
            if (ra == 3) return ((double)a).CompareTo((double)b);
            if (ra == 4) return string.CompareOrdinal((string)a, (string)b);
            return 0;
        }
    }

    /// <summary>Firebase's order of keys: integer keys first by value, then the others as strings.</summary>
    internal sealed class KeyOrder : IComparer<string>
    {
        public static readonly KeyOrder Instance = new KeyOrder();

        public int Compare(string a, string b)
        {
            bool ia = int.TryParse(a, out var x), ib = int.TryParse(b, out var y);
            if (ia && ib) return x.CompareTo(y);
            if (ia != ib) return ia ? -1 : 1;
            return string.CompareOrdinal(a, b);
        }
    }
}
