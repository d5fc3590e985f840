/*
 * Exposes a closed flag and an event-pumping call for protocols layered over HTTP.
 */
namespace BestHTTP
{
    /// <summary>
    /// Interface representing a higher level protocol on top of the http protocol.
    /// </summary>
    public interface IProtocol
    {
        bool IsClosed { get; }

        void HandleEvents();
    }
}
