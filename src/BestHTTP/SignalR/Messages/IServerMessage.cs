/*
 * Server messages report one MessageTypes value and fill their own fields from raw decoded data
 * through Parse.
 */
using System;

namespace BestHTTP.SignalR.Messages
{
    public interface IServerMessage
    {
        /// <summary>
        /// Type of this message.
        /// </summary>
        MessageTypes Type { get; }

        /// <summary>
        /// Do all the parsing of the message.
        /// </summary>
        void Parse(object data);
    }
}
