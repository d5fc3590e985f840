namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Delegate for per event callbacks.
    /// </summary>
    public delegate void OnEventDelegate(EventSource eventSource, Message message);
}
