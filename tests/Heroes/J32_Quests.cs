using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using GameEvent;
using GameEvent.Events;
using QuestSystem;
using UnityEngine;
using Xunit;

namespace Tests.Heroes
{
    public class J32_Quests : GameTest
    {
        static QuestElementDatabase[] Quests(string list, params string[] names) =>
            names.Select(name => Resources.Load<QuestElementDatabase>("Assets/QuestElementDatabase_" + list + name)).ToArray();

        // The GameSingleton object with its two quest managers, as the prefab holds them.
        static (MainQuestManager, DailyQuestManager) StartQuestManagers()
        {
            var go = new GameObject("GameSingleton");
            go.SetActive(false);
            var singleton = go.AddComponent<GameSingleton>();
            var main = go.AddComponent<MainQuestManager>();
            var daily = go.AddComponent<DailyQuestManager>();
            EngineHost.Set(main, "questDatabase", Quests("Main", "WinCampain", "UpgradeHero", "UpgradeCreep", "UseExpBottle", "OwnCreep", "StarChap1"));
            EngineHost.Set(daily, "questDatabase", Quests("Daily", "JoinCampain", "UseExpBottle", "UpgradeCreep", "CompleteDailyQuest"));
            EngineHost.Set(singleton, "mainQuestManager", main);
            EngineHost.Set(singleton, "dailyQuestManager", daily);
            go.SetActive(true);
            EngineHost.Step();
            return (main, daily);
        }

        [Fact]
        public void J32_Quests_ProgressClaimOnceAndDailyReset()
        {
            var (main, daily) = StartQuestManagers();
            var finished = new List<string>();
            var dispatcher = Singleton<EventDispatcher>.Instance;
            dispatcher.AddListener<FinishSomeMainQuesEvent>(e => finished.Add("main " + e.questType));
            dispatcher.AddListener<FinishSomeDailyQuesEvent>(e => finished.Add("daily " + e.questType));
            var player = HeroesScene.Player;
            var gold = player.GetValue(PlayerResourceType.Gold);

            dispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.UpgradeCreep, 1));
            Assert.Contains("main UpgradeCreep", finished);
            Assert.Contains("daily UpgradeCreep", finished);
            Assert.True(daily.HasQuestFinished());

            main.FinishMainQuest(EQuestType.UpgradeCreep);
            Assert.Equal(1, main.GetQuestDataStructOfType(EQuestType.UpgradeCreep).currentLevel);
            daily.FinishDailyQuest(EQuestType.UpgradeCreep);
            daily.FinishDailyQuest(EQuestType.UpgradeCreep); // claimed already: nothing more is given
            Assert.Equal(gold + 300 + 200, player.GetValue(PlayerResourceType.Gold));
            Assert.False(daily.HasQuestFinished());

            // One bottle of the three the first level asks for: that quest is not finished.
            dispatcher.Dispatch(new ReportQuestDataEvent(EQuestType.UseExpBottle, 1));
            Assert.DoesNotContain("main UseExpBottle", finished);

            HeroesScene.Restart();
            (main, daily) = StartQuestManagers();
            Assert.Equal(1, main.GetQuestDataStructOfType(EQuestType.UpgradeCreep).currentLevel);
            Assert.Equal(1, daily.GetQuestDataStructOfType(EQuestType.UpgradeCreep).currentLevel);

            daily.PlayerData.LastLogin = DateTime.Now.AddDays(-1);
            daily.CheckForRefreshData();
            Assert.Equal(0, daily.GetQuestDataStructOfType(EQuestType.UpgradeCreep).currentLevel);
            Assert.Equal(DateTime.Now.Date, daily.PlayerData.LastLogin.Date);
        }
    }
}
