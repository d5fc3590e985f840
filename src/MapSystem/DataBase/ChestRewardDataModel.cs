using System;
using System.Collections.Generic;
using Common.Utilities;
using Hero.Data;
using Hero.Manager;
using Managers.Inventory;
using MapSystem.Model;
using PlayerData;
using Scene_Main_Menu.Special_Shop.Data;

namespace MapSystem.DataBase
{
    // A stage's chest: claimable once the map is won with MinimumStar stars; it grants its items and hero once.
    [Serializable]
    public class ChestRewardDataModel
    {
        public int ChestId;
        public int StageId;
        public int MapId;
        public int MinimumStar;
        public List<ItemIdWithvalue> Item = new List<ItemIdWithvalue>();
        public HeroDataInMap Hero = new HeroDataInMap();

        public void OnClaimReward()
        {
            var playerManager = Singleton<PlayerManager>.Instance;
            if (playerManager.IsGetChestReward(ChestId)) return;
            playerManager.SetChestRewardClaimed(ChestId);
            Singleton<InventoryManager>.Instance.AddItemList(Item, true);
            if (Hero.Id != HeroId.None)
                Singleton<HeroManager>.Instance.AddHero(Hero.Id, Hero.HeroStar, Hero.HeroLevel, Hero.HeroSkillLevel, true);
        }
    }
}
