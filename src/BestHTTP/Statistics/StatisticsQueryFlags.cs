/*
 * Bit flags combined with OR; All sets all eight bits.
 */
using System;

namespace BestHTTP.Statistics
{
    [Flags]
    public enum StatisticsQueryFlags : byte
    {
        Connections = 1 << 0,
        Cache = 1 << 1,
        Cookies = 1 << 2,
        All = 0xFF
    }
}
