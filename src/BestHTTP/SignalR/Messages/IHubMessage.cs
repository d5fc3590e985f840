/*
 * Exposes a 64-bit invocation ID, the type IHub.HasSentMessageId checks.
 */
using System;

namespace BestHTTP.SignalR.Messages
{
    public interface IHubMessage
    {
        UInt64 InvocationId { get; }
    }
}
