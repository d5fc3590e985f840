using System.Collections.Generic;
using Common.Utilities;
using CreepSystem.Models;
using Database;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Creep;
using Xunit;

namespace Tests.Heroes
{
    public class J30_Creeps : GameTest
    {
        [Fact]
        public void J30_Creeps_UnlockLevelUpTeamAreSaved()
        {
            var creeps = Singleton<DatabaseManager>.Instance.CreepDatabaseManager;
            var player = HeroesScene.Player;
            var events = new List<string>();
            var dispatcher = Singleton<EventDispatcher>.Instance;
            dispatcher.AddListener<CreepUnlockEvent>(e => events.Add("unlock " + e.creepId));
            dispatcher.AddListener<CreepLevelUpEvent>(e => events.Add("level " + e.CreepId + " " + e.Level));
            dispatcher.AddListener<CreepTeamChangedEvent>(e => events.Add("team"));
            Assert.DoesNotContain(creeps.AllCreep, c => (int) c.CreepId >= 1000);
            Assert.False(creeps.GetCreep(CreepId.Sword).IsUnlock);

            player.SetResourceValue(PlayerResourceType.Gold, 1500);
            player.SetResourceValue(PlayerResourceType.Gem, 0);
            var unlockCost = creeps.GetCreep(CreepId.Sword).UnlockValue;
            creeps.UnlockCreep(CreepId.Sword, false);
            var levelCost = creeps.GetGoldForLevelup(creeps.GetCreep(CreepId.Sword).StarLevel, 1);
            creeps.LevelUp(CreepId.Sword);
            creeps.SetCreepToTeam(CreepId.Sword);
            Assert.Equal(1500 - unlockCost - levelCost, player.GetValue(PlayerResourceType.Gold));
            Assert.Equal(new[] {"unlock Sword", "level Sword 2", "team"}, events);

            // The archer costs gems the player does not have: it stays locked.
            creeps.UnlockCreep(CreepId.Archer, false);
            Assert.False(creeps.GetCreep(CreepId.Archer).IsUnlock);

            HeroesScene.Restart();
            creeps = Singleton<DatabaseManager>.Instance.CreepDatabaseManager;
            var sword = creeps.GetCreep(CreepId.Sword);
            Assert.True(sword.IsUnlock);
            Assert.Equal(2, sword.CreepLevel);
            Assert.Equal(0, creeps.GetPositionOfCreep(CreepId.Sword));
            creeps.RemoveCreepFromTeam(CreepId.Sword);
            Assert.Equal(-1, creeps.GetPositionOfCreep(CreepId.Sword));
        }
    }
}
