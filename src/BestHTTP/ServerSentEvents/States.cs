/*
 * EventSource states in declaration order; Initial is zero, the default for new fields.
 */
namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Possible states of the EventSource
    /// </summary>
    public enum States
    {
        Initial,
        Connecting,
        Open,
        Retrying,
        Closing,
        Closed
    }
}
