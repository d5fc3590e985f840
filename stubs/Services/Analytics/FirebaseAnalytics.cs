// Stand-in for Firebase Analytics (Firebase.Analytics): events are logged to the console.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        readonly string text;
        public Parameter(string name, string value) { text = name + "=" + value; }
        public Parameter(string name, long value) { text = name + "=" + value; }
        public Parameter(string name, double value) { text = name + "=" + value; }
        public override string ToString() => text;
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Debug.Log($"[FirebaseAnalytics] {name} {string.Join(", ", parameters.Select(p => p.ToString()))}");
    }
}
