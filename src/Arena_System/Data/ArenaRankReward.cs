using System;
using System.Collections.Generic;

namespace Arena_System.Data
{
    // The season rewards of one tier, a row per band of ranks.
    [Serializable]
    public class ArenaRankReward
    {
        public string RankId;
        public List<RewardByRankData> ListReward = new List<RewardByRankData>();
    }
}
