using System;
using System.Collections.Generic;
using Hero.Data;

namespace CongSyvazaChien.TowerSystem.Models
{
    // The player's save of the mode (/ct.dat).
    [Serializable]
    public class CongthanhUserData
    {
        public List<int> MapStarData = new List<int>();
        public List<TowerUserData> TowerData = new List<TowerUserData>();
        public TowerId CurrentTower;
        public TowerId CurrentCapital;
        public Dictionary<HeroId, int> HeroPlayCount = new Dictionary<HeroId, int>();
        public long NextTimeReset = DateTime.Today.Ticks;
        public long NextTimeShopAutoRefresh;
        public int CurrentRefreshTime;
        public List<int> CurrentShopItemList = new List<int>();
        public List<int> CurrentItemBuyCount = new List<int>();
    }
}
