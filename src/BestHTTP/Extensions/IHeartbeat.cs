/*
 * Implementers receive a TimeSpan difference on each heartbeat update call.
 */
using System;

namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
