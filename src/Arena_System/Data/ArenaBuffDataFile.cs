using System;
using System.Collections.Generic;

namespace Arena_System.Data
{
    // The local buff file (/arenabuff.data): each buff's end time.
    [Serializable]
    public class ArenaBuffDataFile
    {
        public Dictionary<BuffType, long> buffTimeData;

        public ArenaBuffDataFile()
        {
            buffTimeData = new Dictionary<BuffType, long>();
        }
    }
}
