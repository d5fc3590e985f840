/*
 * Unknown is zero, so an unset protocol value reads as Unknown.
 */
namespace BestHTTP
{
    /// <summary>
    /// Supported protocols by the HTTPManager's SendRequest.
    /// </summary>
    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }
}
