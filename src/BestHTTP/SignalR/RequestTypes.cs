/*
 * Tells an OnPrepareRequestDelegate handler which kind of request it is customizing.
 */
namespace BestHTTP.SignalR
{
    /// <summary>
    /// Kinds of requests sent to the server.
    /// </summary>
    public enum RequestTypes
    {
        Negotiate,
        Connect,
        Start,
        Poll,
        Send,
        Reconnect,
        Abort,
        Ping
    }
}
