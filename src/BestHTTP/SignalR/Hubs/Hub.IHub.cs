/*
 * Sets the contract between a SignalR Connection and a hub: the connection stores itself in the
 * Connection property, pushes outgoing client messages through Call, asks HasSentMessageId which
 * hub owns a reply's invocation ID, and forwards server method calls and other messages to
 * OnMethod and OnMessage.
 */
using BestHTTP.SignalR.Messages;
using System;

namespace BestHTTP.SignalR.Hubs
{
    /// <summary>
    /// Hub interface that supports signaling. Hub implementations should hanlde all communication with the server without using the Connection instance.
    /// </summary>
    public interface IHub
    {
        /// <summary>
        /// The Connection reference is set by the Connection when it's want to send messages through this Hub instance.
        /// </summary>
        Connection Connection { get; set; }

        /// <summary>
        /// This function is called by the connection to send a message to the server.
        /// </summary>
        /// <param name="msg">[IN/OUT] The message that want to send. When it's sending this will contain it's unique id.</param>
        /// <returns>True if succesfully sent and the Hub implementation will wait for a response, false if it's an InvocationMessage and doesn't require response.</returns>
        bool Call(ClientMessage msg);

        /// <summary>
        /// Called by the connection to check whether the hub invoked this message.
        /// </summary>
        /// <param name="id">Unique message id</param>
        /// <returns>True if we sent this message from this hub.</returns>
        bool HasSentMessageId(UInt64 id);

        /// <summary>
        /// Takes no arguments, so an implementation must hold whatever state it needs to close.
        /// </summary>
        void Close();

        /// <summary>
        /// This function is called by the Connection to pass a MethodMessage to the Hub for further processing.
        /// </summary>
        void OnMethod(MethodCallMessage msg);
        /// <summary>
        /// Accepts any IServerMessage, unlike OnMethod, which takes only a MethodCallMessage.
        /// </summary>
        void OnMessage(IServerMessage msg);
    }
}
