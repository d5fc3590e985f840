using System;
using System.Collections.Generic;
using Common.Utilities;
using Database;
using GameConfigs;
using GameEvent.Events;
using Hero.Data;
using Hero.Manager;
using Inventory.Models;
using Managers.Inventory;
using PlayerData;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Data
{
    public class PlayerInventoryRulesTests : GameTest
    {
        private static PlayerManager Player => Singleton<PlayerManager>.Instance;
        private static InventoryManager Inventory => Singleton<InventoryManager>.Instance;

        // The warm-up order of Home, then one frame so that HeroManager starts.
        private static HeroManager StartGame()
        {
            Singleton<DatabaseManager>.Instance.WarmUp();
            Player.WarmUp();
            Inventory.WarmUp();
            var heroManager = Singleton<HeroManager>.Instance;
            EngineHost.Step();
            return heroManager;
        }

        [Fact]
        public void SpendingMoreThanOwnedIsRefusedAndChangesNothing()
        {
            Player.SetResourceValue(PlayerResourceType.Gold, 100);
            Player.SetResourceValue(PlayerResourceType.Gem, 5);
            var raised = new List<PlayerResourceType>();
            using (MessageBroker.Default.Receive<MoneyValueChangeEvent>().Subscribe(e => raised.Add(e.Type)))
            {
                Assert.False(Player.ConsumeResourceValue(PlayerResourceType.Gold, -101, false));
                var costs = new List<PlayerResourceWithValue>
                {
                    new PlayerResourceWithValue {ResourceType = PlayerResourceType.Gold, Value = 50},
                    new PlayerResourceWithValue {ResourceType = PlayerResourceType.Gem, Value = 10},
                };
                Assert.False(Player.IsValueVaild(costs));
                Assert.False(Player.ConsumeResourceValue(costs));
                Assert.Empty(raised);
                Assert.Equal(100, Player.GetValue(PlayerResourceType.Gold));
                Assert.Equal(5, Player.GetValue(PlayerResourceType.Gem));
                Assert.Equal(0, Player.TotalResourceUsed(PlayerResourceType.Gold));

                Assert.True(Player.ConsumeResourceValue(PlayerResourceType.Gold, -100, false));
                Assert.Equal(0, Player.GetValue(PlayerResourceType.Gold));
                Assert.Equal(100, Player.TotalResourceUsed(PlayerResourceType.Gold));
                Assert.Equal(new[] {PlayerResourceType.Gold}, raised);
            }
        }

        [Fact]
        public void StaminaRegeneratesOnePointEachRegenTimeUpToTheMaximum()
        {
            var config = Singleton<GameConfigManager>.Instance.GetValue();
            var period = TimeHelper.OneSecond * config.REGEN_TIME;
            Player.SetResourceValue(PlayerResourceType.Stamina, config.PLAYER_RES_MAXVALUE - 3);
            var regen = Player.GetDatabase().PlayerResources.LastTimeRegen;
            regen[PlayerResourceType.Stamina] = DateTime.Now.Ticks - 2 * period - period / 2;
            EngineHost.Step();
            Assert.Equal(config.PLAYER_RES_MAXVALUE - 1, Player.GetValue(PlayerResourceType.Stamina));
            Assert.InRange(DateTime.Now.Ticks - Player.GetLastTimeRegen(PlayerResourceType.Stamina), period / 2, period);

            regen[PlayerResourceType.Stamina] -= 10 * period;
            EngineHost.Step();
            Assert.Equal(config.PLAYER_RES_MAXVALUE, Player.GetValue(PlayerResourceType.Stamina));
        }

        [Fact]
        public void ItemsStackAndEachUnitTakesASlot()
        {
            Player.SetResourceValue(PlayerResourceType.InventorySlot, 10);
            var gold = Player.GetValue(PlayerResourceType.Gold);
            Inventory.AddItem(1, 3);
            Inventory.AddItem(1, 2);
            Inventory.AddItem(501, 4);
            Inventory.AddItem(InventoryManager.HERO_FRAGMENT_ID, 20);
            Inventory.AddItem(195, 50);

            Assert.Single(Inventory.Storage.FindAll(item => item.ItemId == 1));
            Assert.Equal(5, Inventory.GetItem(1).ItemValue);
            Assert.Null(Inventory.GetItem(195));
            Assert.Equal(gold + 50, Player.GetValue(PlayerResourceType.Gold));
            Assert.False(Inventory.IsInventoryFull(1));
            Assert.True(Inventory.IsInventoryFull(2));
            Assert.False(Inventory.IsInventoryFull(InventoryManager.HERO_FRAGMENT_ID, 5));
            Assert.True(Inventory.IsInventoryFull(1, 2));

            var copies = Inventory.GetItemListByType(ItemType.NormalItem);
            copies[0].ItemValue = 1;
            Assert.Equal(5, Inventory.GetItem(1).ItemValue);
            Assert.False(Inventory.ChangeItemValue(1, -6));
            Assert.Equal(5, Inventory.GetItem(1).ItemValue);
            Assert.True(Inventory.ConsumeItems(copies));
            Assert.Equal(4, Inventory.GetItem(1).ItemValue);
        }

        [Fact]
        public void SaveThenFreshLoadGivesSameResourcesItemsAndHeroes()
        {
            var heroManager = StartGame();
            Player.SetResourceValue(PlayerResourceType.Gem, 77);
            Inventory.AddItem(3, 2);
            Inventory.AddItem(501, 4);
            Inventory.EquipItem(HeroId.Jug, 3);
            heroManager.AddHero(HeroId.Drow, 2, 5);

            EngineHost.Reset();
            heroManager = StartGame();

            Assert.Equal(77, Player.GetValue(PlayerResourceType.Gem));
            Assert.Equal(1, Inventory.GetItem(3).ItemValue);
            Assert.Equal(4, Inventory.GetItem(501).ItemValue);
            Assert.Equal(new List<int> {3}, Inventory.GetHeroItemIdList(HeroId.Jug));
            var hero = heroManager.GetHero(HeroId.Drow);
            Assert.NotNull(hero);
            Assert.Equal(2, hero.HeroStar);
            Assert.Equal(5, hero.HeroLevel);
        }
    }
}
