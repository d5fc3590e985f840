/*
 * Error codes a Socket.IO session can report; the first four cover transport, session and
 * handshake problems, Internal and User come from the server, and Custom belongs to the client
 * library.
 */
namespace BestHTTP.SocketIO
{
    /// <summary>
    /// Values run in declaration order from UnknownTransport 0 to Custom 6, so a default field
    /// reads UnknownTransport.
    /// </summary>
    public enum SocketIOErrors
    {
        /// <summary>
        /// No handler registered for the requested transport method.
        /// </summary>
        UnknownTransport,

        /// <summary>
        /// The Socket.IO does not recognize the provided sid.
        /// </summary>
        UnknownSid,

        /// <summary>
        /// The Socket.IO protocol version does not support this transport method.
        /// </summary>
        BadHandshakeMethod,

        /// <summary>
        /// There was an under-specified request. Missing t parameter.
        /// </summary>
        BadRequest,

        /// <summary>
        /// The server has an internal exception. Not defined by the specification.
        /// </summary>
        Internal,

        /// <summary>
        /// The server has encountered a fatal error outside the scope of the specification. Not defined by the specification.
        /// </summary>
        User,

        /// <summary>
        /// BestHTTP specific error code.
        /// </summary>
        Custom
    }
}
