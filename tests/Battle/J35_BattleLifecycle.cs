using System.Linq;
using Common.Utilities;
using Database;
using GameEvent.Events;
using Gameplay;
using Hero.Data;
using Hero.Manager;
using PlayerData;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    [Collection("Engine")]
    public class J35_BattleLifecycle : GameTest
    {
        static int Value(PlayerResourceType type) => Singleton<PlayerManager>.Instance.GetValue(type);

        [Fact]
        public void RosterTeamStartedFromTheMapWinsOnceAndGetsItsRewards()
        {
            BootHome();
            var database = Singleton<DatabaseManager>.Instance;
            int gold = Value(PlayerResourceType.Gold);
            // The player's Jug has grown to level 20; the first map's enemy hero is level 1.
            Singleton<HeroManager>.Instance.SetLevel(HeroId.Jug, 20);
            var scene = new BattleScene();
            var panel = BattleScene.PreparePanel(scene.Parameters, scene.Allies, scene.Enemies);
            panel.CurrentMapId = 0;
            panel.RefreshUi();
            // The host's part: the battle prefabs at the paths the hero and creep data name.
            foreach (var unit in scene.Allies.listHeroes.Concat(scene.Enemies.listHeroes))
                EngineHost.RegisterPrefab(database.HeroDatabaseManager.HeroVisualsDataBase[unit.HeroID].heroPrefabGameplayPath, BattleScene.HeroPrefab(unit.HeroID.ToString(), 60));
            foreach (var creep in scene.Enemies.listCreeps)
                EngineHost.RegisterPrefab(database.CreepDatabaseManager.GetCreepVisual(creep.CreepId).prefabGameplayPath, BattleScene.CreepPrefab(creep.CreepId.ToString(), 10));
            scene.Load(panel.OnBtnStartClicked);

            var ally = Object.FindObjectsOfType<HeroController>().Single(h => h.isAlly);
            Assert.Equal(HeroId.Jug, ally.heroId);
            Assert.False(EngineHost.RunUntil(() => scene.Events.Count > 0, 1f));
            Assert.True(EngineHost.RunUntil(() => scene.Events.Count > 0, 10f));
            // The heroes walk from their spots 16 apart at the speed their data gives, not across the map in a frame.
            float x = ally.transform.position.x;
            EngineHost.Run(0.5f);
            Assert.InRange(System.Math.Abs(ally.transform.position.x - x), 0.5f, 3f);
            Assert.True(EngineHost.RunUntil(() => scene.Events.Contains(EGameplayEvents.AllyWin), 90f));
            EngineHost.Run(5f);

            Assert.Equal(new[] { EGameplayEvents.Start, EGameplayEvents.AllyWin }, scene.Events);
            Assert.True(GameplayManager.isGameOver);
            // The map's gold for a win and its first star reward.
            Assert.Equal(gold + 100 + 1000, Value(PlayerResourceType.Gold));
        }

        [Fact]
        public void TimeOutIsALossGrantedOnce()
        {
            int stamina = Value(PlayerResourceType.Stamina);
            var scene = new BattleScene();
            scene.Parameters.StarLevel = 2;
            var idle = BattleScene.Stats(500, 0, moveSpeed: 0);
            scene.Allies.listHeroes.Add(BattleScene.Unit(HeroId.Seven, BattleScene.HeroPrefab("Seven", 1), idle));
            scene.Enemies.listHeroes.Add(BattleScene.Unit(HeroId.Drow, BattleScene.HeroPrefab("Drow", 1), idle));
            scene.Parameters.AddLoseReward(new RewardAndGiftStruct { rewardID = 197, rewardValue = 5 });
            scene.Load();
            Assert.True(EngineHost.RunUntil(() => scene.Events.Contains(EGameplayEvents.AllyLose), 70f));
            EngineHost.Run(5f);

            Assert.Equal(new[] { EGameplayEvents.Start, EGameplayEvents.AllyLose }, scene.Events);
            Assert.Equal(stamina + 5, Value(PlayerResourceType.Stamina));
        }
    }
}
