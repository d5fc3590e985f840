using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Common.Utilities
{
    public static class FileHelper
    {
        private static string FullPath(string fileName) => Application.persistentDataPath + fileName;

        public static T LoadPlayerResourceFromFile<T>(string fileName) where T : class
        {
            var path = FullPath(fileName);
            if (!File.Exists(path)) return null;
            try
            {
                using (var stream = File.OpenRead(path))
                    return new BinaryFormatter().Deserialize(stream) as T;
            }
            catch (System.Exception e)
            {
                Debug.LogError("Cannot load " + path + ": " + e.Message);
                return null;
            }
        }

        public static void SaveDataToFile(object data, string fileName)
        {
            var path = FullPath(fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
                new BinaryFormatter().Serialize(stream, data);
        }
    }
}
