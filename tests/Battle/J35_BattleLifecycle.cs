using System.Linq;
using Common.Utilities;
using GameEvent.Events;
using Gameplay;
using Hero.Data;
using PlayerData;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    [Collection("Engine")]
    public class J35_BattleLifecycle : GameTest
    {
        BattleScene Campaign(int allyHealth, int enemyHealth)
        {
            var scene = new BattleScene();
            scene.Allies.listHeroes.Add(BattleScene.Unit(HeroId.Seven, BattleScene.HeroPrefab("Seven", 60), BattleScene.Stats(allyHealth, 0)));
            scene.Enemies.listHeroes.Add(BattleScene.Unit(HeroId.Drow, BattleScene.HeroPrefab("Drow", 60), BattleScene.Stats(enemyHealth, 0)));
            scene.Parameters.AddWinReward(new RewardAndGiftStruct { rewardID = 195, rewardValue = 500 });
            scene.Parameters.AddLoseReward(new RewardAndGiftStruct { rewardID = 197, rewardValue = 5 });
            scene.Load();
            return scene;
        }

        static int Value(PlayerResourceType type) => Singleton<PlayerManager>.Instance.GetValue(type);

        [Fact]
        public void StrongerArmyWinsOnceAndGetsItsRewards()
        {
            int gold = Value(PlayerResourceType.Gold), gem = Value(PlayerResourceType.Gem);
            var scene = Campaign(3000, 200);
            Assert.Single(Object.FindObjectsOfType<HeroController>().Where(h => h.isAlly));
            Assert.False(EngineHost.RunUntil(() => scene.Events.Count > 0, 1f));
            Assert.True(EngineHost.RunUntil(() => scene.Events.Contains(EGameplayEvents.AllyWin), 60f));
            EngineHost.Run(5f);

            Assert.Equal(new[] { EGameplayEvents.Start, EGameplayEvents.AllyWin }, scene.Events);
            Assert.True(GameplayManager.isGameOver);
            Assert.Equal(gold + 500, Value(PlayerResourceType.Gold));
            Assert.Equal(gem + 7, Value(PlayerResourceType.Gem));
        }

        [Fact]
        public void WeakerArmyLosesOnceAndGetsTheLoseRewardOnce()
        {
            int stamina = Value(PlayerResourceType.Stamina), gold = Value(PlayerResourceType.Gold);
            var scene = Campaign(200, 3000);
            Assert.True(EngineHost.RunUntil(() => scene.Events.Contains(EGameplayEvents.AllyLose), 60f));
            EngineHost.Run(5f);

            Assert.Equal(new[] { EGameplayEvents.Start, EGameplayEvents.AllyLose }, scene.Events);
            Assert.Equal(stamina + 5, Value(PlayerResourceType.Stamina));
            Assert.Equal(gold, Value(PlayerResourceType.Gold));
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
