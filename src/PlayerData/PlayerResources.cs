using System;
using System.Collections.Generic;
using Common.Utilities;
using GameEvent.Events;
using Gameplay;
using Scene_Main_Menu.Special_Shop.Data;
using ShopHero2.Data;

namespace PlayerData
{
    // The player's saved wallet, counters and flags.
    [Serializable]
    public class PlayerResources
    {
        public Dictionary<PlayerResourceType, int> Values = new Dictionary<PlayerResourceType, int>();
        public Dictionary<PlayerResourceType, long> LastTimeRegen = new Dictionary<PlayerResourceType, long>();
        public Dictionary<PlayerResourceType, int> Earned = new Dictionary<PlayerResourceType, int>();
        public Dictionary<PlayerResourceType, int> Used = new Dictionary<PlayerResourceType, int>();
        public Dictionary<SpecialPackage, int> SpecialPackBuyCount = new Dictionary<SpecialPackage, int>();
        public Dictionary<HeroShop2PackId, int> HeroShop2PackBuyCount = new Dictionary<HeroShop2PackId, int>();
        public List<int> ClaimedChests = new List<int>();
        public List<SpellType> UnlockedSpells = new List<SpellType>();
        public List<string> FbIds = new List<string>();
        public int PlayCount;
        public long LastBuyChanceReset;

        public long starterPackDisplayTime;
        public int currentStarterPackDisplayed;
        public int starterPackDisplayCount;
        public bool isClickHeroPackageIcon;

        public int GetPackageBuyCount(SpecialPackage packId)
        {
            return SpecialPackBuyCount.TryGetValue(packId, out var count) ? count : 0;
        }

        public void BuyOneMoreSpecialPack(SpecialPackage packId)
        {
            SpecialPackBuyCount[packId] = GetPackageBuyCount(packId) + 1;
            Singleton<Database.DatabaseManager>.Instance.PlayerDatabaseManager.SaveData();
        }
    }
}
