using System;

namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Delegate for the OnMessage event.
    /// </summary>
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);
}
