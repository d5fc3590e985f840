namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Delegate for the OnRetry event.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);
}
