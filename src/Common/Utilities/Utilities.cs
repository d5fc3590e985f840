using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Common.Utilities
{
    public static class Utilities
    {
        public static object DeepClone(this object obj)
        {
            if (obj == null) return null;
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, obj);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }

        public static T LoadScriptableObject<T>(string path) where T : ScriptableObject => Resources.Load<T>(path);
    }
}
