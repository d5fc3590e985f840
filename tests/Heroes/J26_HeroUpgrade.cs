using System.Collections.Generic;
using Common.Utilities;
using Database;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Hero;
using Hero.Data;
using Hero.Manager;
using Managers.Inventory;
using UnityEngine;
using Xunit;

namespace Tests.Heroes
{
    public class J26_HeroUpgrade : GameTest
    {
        [Fact]
        public void J26_HeroUpgrade_SkillAndStarCostGoldAndFragments()
        {
            var heroes = Singleton<HeroManager>.Instance;
            EngineHost.Step();
            var database = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
            var inventory = Singleton<InventoryManager>.Instance;
            var player = HeroesScene.Player;
            var upgraded = new List<int>();
            Singleton<EventDispatcher>.Instance.AddListener<HeroSkillUpgradedEvent>(e => upgraded.Add(e.SkillNewLevel));

            player.SetResourceValue(PlayerResourceType.Gold, 10000);
            heroes.UpgradeSkill(HeroId.Jug, 0);
            Assert.Equal(2, heroes.GetHero(HeroId.Jug).SkillLevel[0]);
            Assert.Equal(new[] {2}, upgraded);
            var gold = 10000 - database.GetGoldForSkillUpgrade(1);
            Assert.Equal(gold, player.GetValue(PlayerResourceType.Gold));

            var starOne = database.GetupgradeData(1);
            inventory.AddItem(starOne.HeroFragmentValue.ItemId, starOne.HeroFragmentValue.ItemValue);
            heroes.UpgradeHero(HeroId.Jug, starOne);
            Assert.Equal(2, heroes.GetHero(HeroId.Jug).HeroStar);
            Assert.Equal(0, inventory.GetHeroFragementValue());
            gold -= starOne.UpgradeCostList[0].Value;
            Assert.Equal(gold, player.GetValue(PlayerResourceType.Gold));

            // Too little gold for the next star: nothing is paid, the fragments stay.
            var starTwo = database.GetupgradeData(2);
            inventory.AddItem(starTwo.HeroFragmentValue.ItemId, starTwo.HeroFragmentValue.ItemValue);
            heroes.UpgradeHero(HeroId.Jug, starTwo);
            Assert.Equal(2, heroes.GetHero(HeroId.Jug).HeroStar);
            Assert.Equal(starTwo.HeroFragmentValue.ItemValue, inventory.GetHeroFragementValue());
            Assert.Equal(gold, player.GetValue(PlayerResourceType.Gold));
        }
    }
}
