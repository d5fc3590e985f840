using System;
using System.Collections.Generic;
using Scene_Main_Menu.Special_Shop.Data;

namespace Arena_System.Data
{
    // The rewards of the ranks StartPosition to EndPosition of a tier.
    [Serializable]
    public class RewardByRankData
    {
        public int StartPosition;
        public int EndPosition;
        public List<ItemIdWithvalue> ListReward = new List<ItemIdWithvalue>();
    }
}
