using System.Collections.Generic;
using CreepSystem.Data;
using UnityEngine;

namespace CongSyvazaChien.TowerSystem.Models
{
    [CreateAssetMenu(fileName = "CT Database", menuName = "Cong Syvaza/CT Database")]
    public class CongSyvazaDatabase : ScriptableObject
    {
        public List<CTMapModel> MapDataList = new List<CTMapModel>();
        public List<CTMapRewardData> RewardList = new List<CTMapRewardData>();
        public List<CTTowerModel> TowerDataList = new List<CTTowerModel>();
        public List<CTTowerVisualData> ToweVisualList = new List<CTTowerVisualData>();
        public List<TowerUnlockValue> TowerUnlockValues = new List<TowerUnlockValue>();
        public List<TowerSkillModel> TowerSkillDataList = new List<TowerSkillModel>();
        public List<CreepMinimalData> CreepList = new List<CreepMinimalData>();
        public int TowerLevelMax = 30;
        public int SkillLevelMax = 10;
        public int HeroPlayCount = 3;
        public PlayerResourceWithValue ResourceToPlay = new PlayerResourceWithValue();
        [Header("Shop")]
        public int MaximumShopRefreshTime = 3;
        public int TotalShopItem = 6;
        public PlayerResourceWithValue RefreshShopValue = new PlayerResourceWithValue();
        public List<CTShopItemData> ShopItemData = new List<CTShopItemData>();
    }
}
