/*
 * Serializable record of when each lucky box type was last opened for free, kept as tick values; a
 * new instance starts with FreeChest at 0.
 */
using System;
using System.Collections.Generic;
using Common.Utilities;

namespace LuckySummon
{
    [Serializable]
    public class BoxTimeData
    {
        public Dictionary<LuckyBoxType, long> BoxOpenTime;

        public BoxTimeData()
        {
            BoxOpenTime = new Dictionary<LuckyBoxType, long>
            {
                {
                    LuckyBoxType.FreeChest, 0
                },
            };
        }
    }
}
