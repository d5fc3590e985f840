// Stand-in for UnityEngine.JsonUtility (Unity engine): Unity's field rules handed on to Newtonsoft.Json; an Object field given as a string is loaded with Resources.Load.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Converters = { new UnityObjectConverter() },
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                var names = new HashSet<string>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Cloner.IsSerializedField(f) && names.Add(f.Name)) list.Add(f);
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (!objectType.IsAbstract && !objectType.IsInterface && !objectType.IsValueType)
                {
                    var ctor = objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    c.DefaultCreator = () =>
                    {
                        var o = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(objectType);
                        Cloner.FillNulls(o);
                        return o;
                    };
                    c.DefaultCreatorNonPublic = false;
                    c.OverrideCreator = null;
                }
                return c;
            }
        }

        sealed class UnityObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.String) return Resources.Load(token.ToString(), objectType);
                if (token.Type == JTokenType.Object && typeof(ScriptableObject).IsAssignableFrom(objectType) && token["instanceID"] == null)
                {
                    var so = existingValue as ScriptableObject ?? ScriptableObject.CreateInstance(objectType);
                    using (var r = token.CreateReader()) serializer.Populate(r, so);
                    return so;
                }
                return existingValue;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var o = (Object)value;
                writer.WriteStartObject();
                if (writer.Path == "" && o != null)
                {
                    var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(value.GetType());
                    foreach (var p in contract.Properties)
                    {
                        writer.WritePropertyName(p.PropertyName);
                        serializer.Serialize(writer, p.ValueProvider.GetValue(value));
                    }
                }
                else
                {
                    writer.WritePropertyName("instanceID");
                    writer.WriteValue(o == null ? 0 : o.GetInstanceID());
                }
                writer.WriteEndObject();
            }
        }
    }
}
