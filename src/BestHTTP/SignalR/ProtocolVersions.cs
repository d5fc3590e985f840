/*
 * Byte-backed SignalR protocol versions; Protocol_2_0 is zero, the default.
 */
namespace BestHTTP.SignalR
{
    /// <summary>
    /// Supported protocol versions.
    /// </summary>
    public enum ProtocolVersions : byte
    {
        Protocol_2_0,
        Protocol_2_1,
        Protocol_2_2
    }
}
