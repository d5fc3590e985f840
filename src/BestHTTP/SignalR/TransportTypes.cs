/*
 * SignalR transports; WebSocket is zero, so it is the default.
 */
namespace BestHTTP.SignalR
{
    /// <summary>
    /// Available transports.
    /// </summary>
    public enum TransportTypes
    {
        WebSocket,
        ServerSentEvents,
        LongPoll
    }
}
