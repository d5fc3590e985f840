/*
 * An arena buff and the server time, in seconds, at which it ends.
 */
using System;
using Arena_System.Data;

namespace Services
{
    [Serializable]
    public class ArenaBuff
    {
        public BuffType buff;
        public long end;
    }
}
