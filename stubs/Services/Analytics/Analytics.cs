// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are logged to the console.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log($"[Analytics] {customEventName} {string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(kv => kv.Key + "=" + kv.Value))}");
            return AnalyticsResult.Ok;
        }
    }
}
