using System;

namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Delegate for the OnStateChanged event.
    /// </summary>
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
}
