using System.Collections.Generic;
using Common.Utilities;
using CongSyvazaChien.TowerSystem;
using CongSyvazaChien.TowerSystem.Models;
using GameEvent.Events;
using Managers.Inventory;
using PlayerData;
using Xunit;

namespace Tests.Modes
{
    public class J44_CastleUpgrades : GameTest
    {
        static CongthanhUserData Saved => FileHelper.LoadPlayerResourceFromFile<CongthanhUserData>("/ct.dat");

        [Fact]
        public void J44_CastleUpgrades_UnlockUpgradeBuyAndStars()
        {
            BootHome();
            var ct = CTManager.Instance;
            var player = Singleton<PlayerManager>.Instance;
            player.SetResourceValue(PlayerResourceType.CTCoin, 50);
            player.SetResourceValue(PlayerResourceType.Gold, 1500);

            // Too few coins: the tower stays locked.
            ct.UnlockTower(TowerId.Turret1);
            Assert.False(ct.IsOwnTower(TowerId.Turret1));
            Assert.Equal(50, player.GetValue(PlayerResourceType.CTCoin));

            player.SetResourceValue(PlayerResourceType.CTCoin, 1000);
            ct.UnlockTower(TowerId.Turret1);
            ct.UpgradeTowerLevel(TowerId.Turret1);
            ct.AssignTower(TowerId.Turret1);
            Assert.Equal(900, player.GetValue(PlayerResourceType.CTCoin));
            Assert.Equal(500, player.GetValue(PlayerResourceType.Gold));
            Assert.Equal(1, ct.GetTowerLevel(TowerId.Turret1));

            var offer = ct.GetCurrentShopItem()[0];
            var owned = Singleton<InventoryManager>.Instance.GetItem(offer.Item.ItemId, false)?.ItemValue ?? 0;
            player.SetResourceValue(offer.Price.ResourceType, offer.Price.Value);
            ct.OnBuyItem(0);
            Assert.Equal(0, player.GetValue(offer.Price.ResourceType));
            Assert.Equal(owned + offer.Item.ItemValue, Singleton<InventoryManager>.Instance.GetItem(offer.Item.ItemId, false).ItemValue);

            ct.SetMapStar(0, 3);
            var saved = Saved;
            Assert.Equal(3, saved.MapStarData[0]);
            Assert.Equal(TowerId.Turret1, saved.CurrentTower);
            Assert.Equal(1, saved.TowerData.Find(t => t.Id == TowerId.Turret1).Level);
            Assert.Equal(1, saved.CurrentItemBuyCount[0]);
        }

        [Fact]
        public void DailyResetClearsTheMapStarsAndPlayCounts()
        {
            // A player back after three days.
            var data = new CongthanhUserData { NextTimeReset = System.DateTime.Now.AddDays(-3).Ticks, MapStarData = new List<int> { 3, 2 } };
            data.HeroPlayCount[Hero.Data.HeroId.Axe] = 3;
            FileHelper.SaveDataToFile(data, "/ct.dat");
            BootHome();

            Assert.Equal(new List<int> { 0, 0 }, Saved.MapStarData);
            Assert.Equal(0, CTManager.Instance.GetHeroPlayCount(Hero.Data.HeroId.Axe));
            Assert.False(CTManager.Instance.IsMapUnlock(0));
            Assert.True(Saved.NextTimeReset > System.DateTime.Now.Ticks); // the next launch today resets nothing
        }

        [Fact]
        public void MapTeamsKeepTheirOwnLevelsAndAMaxedSkillStaysAtItsMaximum()
        {
            var data = new CongthanhUserData();
            data.TowerData.Add(new TowerUserData { Id = TowerId.Turret1, Level = 10, SkillsLevel = new List<int> { 5, 0, 0 } });
            FileHelper.SaveDataToFile(data, "/ct.dat");
            BootHome();
            var ct = CTManager.Instance;

            // Both maps defend with Capital1, at levels 0 and 2.
            var first = ct.GetTeamDataFromMap(ct.GetMapData(0));
            ct.GetTeamDataFromMap(ct.GetMapData(1));
            Assert.Equal(0, first.CapitalData.Level);

            ct.UpgradeTowerSkill(TowerId.Turret1, 0);
            Assert.Equal(5, Saved.TowerData[0].SkillsLevel[0]);
        }
    }
}
