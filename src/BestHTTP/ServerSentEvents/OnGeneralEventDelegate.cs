using System;

namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Delegate for general event notifications.
    /// </summary>
    public delegate void OnGeneralEventDelegate(EventSource eventSource);
}
