/*
 * SignalR connection states; Initial is zero, and OnStateChanged reports moves between these
 * values.
 */
namespace BestHTTP.SignalR
{
    /// <summary>
    /// Possible states of our connection.
    /// </summary>
    public enum ConnectionStates
    {
        Initial,
        Authenticating,
        Negotiating,
        Connecting,
        Connected,
        Reconnecting,
        Closed
    }
}
