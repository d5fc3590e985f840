/*
 * Classifies SignalR messages so parsing code can branch on one value, which IServerMessage.Type
 * returns; the Messages namespace is imported inside the namespace block, so it applies only
 * within that block.
 */
using System;

namespace BestHTTP.SignalR
{
    using BestHTTP.SignalR.Messages;

    /// <summary>
    /// Values follow declaration order, KeepAlive 0 through Progress 6, so adding a member anywhere
    /// but the end renumbers the rest and any stored or compared numbers.
    /// </summary>
    public enum MessageTypes
    {
        /// <summary>
        /// No data is sent or received. This is a signal to avoid abnormally-long-running requests (generally proxy or firewall timeouts).
        /// </summary>
        KeepAlive,

        /// <summary>
        /// An array containing a hub name, a call ID, a method name, arguments, and state. Each tuple contains data specific to a hub invocation.
        /// </summary>
        Data,

        /// <summary>
        /// An array of tuples, where each tuple fires off one or more times per signal-r connection.
        /// </summary>
        Multiple,

        /// <summary>
        /// A tuple containing a call ID, a result, and state. Each tuple fires off exactly once per invocation, provided the operation has a return value.
        /// </summary>
        Result,

        /// <summary>
        /// A tuple containing an exception message. This is fired when the operation throws an exception.
        /// </summary>
        Failure,

        /// <summary>
        /// Indicates a hub method call.
        /// </summary>
        MethodCall,

        /// <summary>
        /// Called when progress updates are provided (if applicable and supported by the client)
        /// </summary>
        Progress
    }

}
