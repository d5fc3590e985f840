// Stand-in for Firebase.Database.DatabaseReference (Firebase SDK): Child paths, Push and the writes, applied to the local tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DatabaseReference : Query
    {
        static long lastPush;
        static int pushCount;

        internal DatabaseReference(string path) : base(path) { }

        public DatabaseReference Child(string pathString)
        {
            if (pathString == null) throw new ArgumentNullException(nameof(pathString));
            return new DatabaseReference(LocalDatabase.Join(Path, pathString));
        }

        /// <summary>A new child whose key sorts after every key pushed before it.</summary>
        public DatabaseReference Push()
        {
            var now = DateTime.UtcNow.Ticks;
            pushCount = now == lastPush ? pushCount + 1 : 0;
            lastPush = now;
            return Child($"-{now:x16}{pushCount:x4}");
        }

        public FirebaseTask SetValueAsync(object value) => FirebaseTask.Run(() => LocalDatabase.Current.Write((Path, ToToken(value))));

        public FirebaseTask SetRawJsonValueAsync(string jsonValue) =>
            FirebaseTask.Run(() => LocalDatabase.Current.Write((Path, jsonValue == null ? null : JToken.Parse(jsonValue))));

        public FirebaseTask UpdateChildrenAsync(IDictionary<string, object> update) =>
            FirebaseTask.Run(() => LocalDatabase.Current.Write(update.Select(kv => (LocalDatabase.Join(Path, kv.Key), ToToken(kv.Value))).ToArray()));

        internal static JToken ToToken(object value)
        {
            switch (value)
            {
                case null: return null;
                case JToken token: return token;
                case string _: case bool _: case IConvertible _: return new JValue(value);
                case IDictionary dictionary:
                    var obj = new JObject();
                    foreach (DictionaryEntry e in dictionary) obj[e.Key.ToString()] = ToToken(e.Value);
                    return obj;
                case IEnumerable list: return new JArray(list.Cast<object>().Select(ToToken));
                default: return JToken.FromObject(value);
            }
        }
    }
}
