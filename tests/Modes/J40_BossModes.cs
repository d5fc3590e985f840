using System.Collections.Generic;
using BossSystem;
using BossSystem.Data;
using Common.Utilities;
using CommonComponents.Managers;
using Database;
using GameEvent.Events;
using Gameplay;
using Hero.Manager;
using Managers.Inventory;
using PlayerData;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Modes
{
    public class J40_BossModes : GameTest
    {
        readonly GameplayParameters parameters = ScriptableObject.CreateInstance<GameplayParameters>();

        static BossDatabaseManager Bosses => Singleton<DatabaseManager>.Instance.BossDatabaseManager;
        static BossData Saved => FileHelper.LoadPlayerResourceFromFile<BossData>("/bossssss.dat");

        // Signed in, with Axe owned and in the boss team.
        string SignedInWithBossTeam()
        {
            BootHome();
            return ModesScene.SignIn(TeamId.Boss).uid;
        }

        // The Boss screen as the main menu shows it, for the boss type picked before.
        BossSceneManager BossScreen(BossType type)
        {
            StackSceneManager.Instance.BossTypeSelected = type;
            return ModesScene.Screen<BossSceneManager>("BossScreen", s =>
            {
                EngineHost.Set(s, "_allyParty", ScriptableObject.CreateInstance<PartyDataGameplay>());
                EngineHost.Set(s, "_enemyPartys", ScriptableObject.CreateInstance<PartyDataGameplay>());
                EngineHost.Set(s, "_gameplayParameters", parameters);
            });
        }

        [Fact]
        public void J40_BossModes_WorldBossFightsUntilNoneAreLeft()
        {
            var uid = SignedInWithBossTeam();
            var card = ModesScene.Screen<WorldBossCardUi>("WorldBossCard");
            ModesScene.Settle();
            Assert.Equal(3, GameSingleton.Instance.CloudDataManager.GetWorldBossTurnLeft());
            card.OpenWorldBossScene();
            Assert.Equal(BossType.WorldBoss, StackSceneManager.Instance.BossTypeSelected);

            for (int fight = 1; fight <= 3; fight++)
            {
                BossScreen(BossType.WorldBoss).OnBtnStartClicked();
                ModesScene.Settle(2);
                Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
                Assert.Equal(GameMode.WorldBoss, parameters.GameMode);
                // The battle's score, as WorldBossPointShower reports it.
                Bosses.SetDamageToBoss(BossType.WorldBoss, 0, 500);
                GameSingleton.Instance.CloudDataManager.UpdateWorldBossFightStatus();
                ModesScene.Settle();
            }

            Assert.Equal(1500, Saved.WBossData.TotalDamage);
            Assert.Equal(3, ((Dictionary<string, object>) ModesScene.Cloud($"users/{uid}/bossFight")).Count);
            Assert.Equal(0, GameSingleton.Instance.CloudDataManager.GetWorldBossTurnLeft());

            // No fights left: the start button launches nothing.
            parameters.GameMode = GameMode.Campaign;
            BossScreen(BossType.WorldBoss).OnBtnStartClicked();
            ModesScene.Settle(2);
            Assert.Equal(GameMode.Campaign, parameters.GameMode);
        }

        [Fact]
        public void DailyBossLaunchCostsPowerAndItsHpIsSaved()
        {
            SignedInWithBossTeam();
            var player = Singleton<PlayerManager>.Instance;
            player.SetResourceValue(PlayerResourceType.Power, 3);
            BossScreen(BossType.DailyBoss).OnBtnStartClicked();
            ModesScene.Settle(2);
            Assert.Equal(3, player.GetValue(PlayerResourceType.Power));

            player.SetResourceValue(PlayerResourceType.Power, 20);
            BossScreen(BossType.DailyBoss).OnBtnStartClicked();
            ModesScene.Settle(2);
            Assert.Equal(15, player.GetValue(PlayerResourceType.Power));
            Assert.Equal(GameMode.DailyBoss, parameters.GameMode);
            Assert.Equal(3, parameters.StarLevel);
            Assert.Equal(Bosses.GetDailyBoss()[0].Attribute.Health, parameters.CurrentBossHealth);
            Assert.Contains(parameters.ListWinReward, r => r.rewardID == 195);

            // The battle ends with the boss dead, as BossStatsManager reports it.
            parameters.SetDailyBossHp(0);
            Assert.Equal(0, Saved.DailyBossdDataList[0].CurrentHp);
            Assert.Equal(2, Bosses.GetDailyBossAvailable());
        }

        [Fact]
        public void EventBossLaunchesAndComesBackAfterItsRespawnTime()
        {
            SignedInWithBossTeam();
            Singleton<PlayerManager>.Instance.SetResourceValue(PlayerResourceType.Power, 20);
            ModesScene.Screen<MapSystem.UI_Controler.Boss_Select.ChapterBossCardUi>("EventBossCard").OnCardClicked();
            Assert.Equal(BossType.Event, StackSceneManager.Instance.BossTypeSelected);
            BossScreen(BossType.Event).OnBtnStartClicked();
            ModesScene.Settle(2);
            Assert.Equal(GameMode.Event, parameters.GameMode);
            Assert.Equal(Bosses.BossListEvent[0].Attribute.Health, parameters.CurrentBossHealth);

            parameters.SetBossEventHp(0);
            var dead = Bosses.BossData.EventBossData[0];
            Assert.Equal(0, Saved.EventBossData[0].CurrentHp);
            DradaNo.SubEvents.NoelBoss.Logics.NoelBossManager.Instance.CheckEventBossResetTime();
            Assert.Equal(0, dead.CurrentHp);

            dead.DeathTime = System.DateTime.Now.AddHours(-9).Ticks;
            DradaNo.SubEvents.NoelBoss.Logics.NoelBossManager.Instance.CheckEventBossResetTime();
            Assert.Equal(Bosses.BossListEvent[0].Attribute.Health, Saved.EventBossData[0].CurrentHp);
        }

        [Fact]
        public void LeaderboardRewardIsClaimedOnce()
        {
            var uid = SignedInWithBossTeam();
            ModesScene.Node($"users/{uid}/bossRewards").SetValueAsync(new Dictionary<string, object> { { "rank", 2L }, { "status", 1L } });
            // The boss screen has fetched the fight status before its leaderboard opens.
            GameSingleton.Instance.CloudDataManager.UpdateWorldBossFightStatus();
            ModesScene.Settle();
            var panel = ModesScene.Screen<LeaderboardsRewardPanel>("LeaderboardsReward", p =>
            {
                foreach (var band in new[] { "1", "2", "3", "4_10", "11_100", "101_1000", "1001_5000", "5000plus" })
                    EngineHost.Set(p, "reward_" + band, Resources.Load<LeaderboardsRewardData>("Assets/LeaderboardsRewardData_" + band));
                EngineHost.Set(p, "itemVisualPrefab", ModesScene.Prefab<Inventory.UIControler.IconVisualForReward>("Icon").GetComponent<Inventory.UIControler.IconVisualForReward>());
                EngineHost.Set(p, "availableRewardVisual", new List<Inventory.UIControler.IconVisualForReward>());
            });
            ModesScene.Settle();
            var inventory = Singleton<InventoryManager>.Instance;
            var gems = Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gem);

            panel.ClaimReward();
            ModesScene.Settle();
            Assert.Equal(gems + 80, Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gem));
            Assert.Equal(0L, ModesScene.Cloud($"users/{uid}/bossRewards/status"));

            panel.gameObject.SetActive(true);
            ModesScene.Settle();
            panel.ClaimReward();
            ModesScene.Settle();
            Assert.Equal(gems + 80, Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gem));
        }
    }
}
