// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data asset; Resources loads it from JSON.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Cloner.FillNulls(so);
            return so;
        }
    }
}
