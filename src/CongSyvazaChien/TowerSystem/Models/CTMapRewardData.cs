using System;
using System.Collections.Generic;
using Assets.Scripts.BossSystem.Data;

namespace CongSyvazaChien.TowerSystem.Models
{
    // The rewards of a map, each rolled between its min and max.
    [Serializable]
    public class CTMapRewardData
    {
        public List<RewardWithRandomValue> RewardList = new List<RewardWithRandomValue>();
    }
}
