using System;

namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Delegate for the OnError event.
    /// </summary>
    public delegate void OnErrorDelegate(EventSource eventSource, string error);
}
