using System;
using System.Collections.Generic;
using System.IO;
using GameEvent.Events.Common;
using Scene_Main_Menu.Special_Shop.Data;
using UniRx;
using UnityEngine;

namespace QuestSystem
{
    // Daily quests: progress from ReportQuestDataEvent, one claim a level, and all of it starts over
    // on the first check of a new day (the panel's count down calls InitOrResetData at midnight).
    public class DailyQuestManager : QuestManager
    {
        public static HandleOnSomethingHappen onClaimDailyQuestReward;
        public static string dailyQuestDataPath;

        private DailyQuestData playerData = new DailyQuestData();

        public DailyQuestData PlayerData => playerData;

        protected override void Awake()
        {
            dailyQuestDataPath = Application.persistentDataPath + "/Daily Quest Data.dat";
            base.Awake();
            LoadQuestDataFile();
            CheckForRefreshData();
        }

        private void Start()
        {
            eventDispatcher.AddListener<ReportQuestDataEvent>(HandleOnReported);
        }

        private void OnDestroy()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<ReportQuestDataEvent>(HandleOnReported);
                eventDispatcher.RemoveListener<ReInitDataEvent>(HandleOnReInitDataEvent);
            }
        }

        protected override void HandleOnReported(ReportQuestDataEvent @event)
        {
            CheckForRefreshData();
            var data = GetQuestDataStructOfType(@event.QuestType);
            var database = GetQuestDatabase(@event.QuestType);
            if (database.LevelDatabase == null || data.currentLevel >= database.GetNumberOfQuestLevel()) return;

            playerData.ArchiveAPartOfQuest(@event.QuestType, @event.Archive);
            SaveQuestDataFile();
            if (data.currentProgress >= database.GetQuestTargetOfALevel(data.currentLevel))
            {
                eventDispatcher.Dispatch(new FinishSomeDailyQuesEvent(@event.QuestType));
            }
        }

        protected override void HandleOnReInitDataEvent(ReInitDataEvent @event)
        {
            InitOrResetData();
        }

        public void CheckForRefreshData()
        {
            if (playerData.LastLogin.Date != DateTime.Now.Date || playerData.Data.Length != GetQuestCount())
            {
                InitOrResetData();
            }
        }

        public void InitOrResetData()
        {
            var data = new QuestDataStruct[GetQuestCount()];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = new QuestDataStruct();
                data[i].SetQuestType(questDatabase[i].QuestType);
            }

            playerData.Data = data;
            playerData.LastLogin = DateTime.Now;
            SaveQuestDataFile();
            onClaimDailyQuestReward?.Invoke();
        }

        public bool HasQuestFinished()
        {
            for (int i = 0; i < questDatabase.Length && i < playerData.Data.Length; i++)
            {
                var data = playerData.Data[i];
                if (data.currentLevel < questDatabase[i].GetNumberOfQuestLevel() &&
                    data.currentProgress >= questDatabase[i].GetQuestTargetOfALevel(data.currentLevel))
                {
                    return true;
                }
            }

            return false;
        }

        public QuestDataStruct GetQuestDataStructOfType(EQuestType questType)
        {
            foreach (var data in playerData.Data)
            {
                if (data.questType == questType) return data;
            }

            return new QuestDataStruct();
        }

        public QuestElementDatabase GetQuestDatabase(EQuestType questType)
        {
            foreach (var database in questDatabase)
            {
                if (database.QuestType == questType) return database;
            }

            return ScriptableObject.CreateInstance<QuestElementDatabase>();
        }

        // Claims the current level's reward once its target is met.
        public void FinishDailyQuest(EQuestType questType)
        {
            var data = GetQuestDataStructOfType(questType);
            var database = GetQuestDatabase(questType);
            if (database.LevelDatabase == null || data.currentLevel >= database.GetNumberOfQuestLevel() ||
                data.currentProgress < database.GetQuestTargetOfALevel(data.currentLevel))
            {
                return;
            }

            var reward = database.GetQuestReward(data.currentLevel);
            data.LevelUpQuest(database.KeepArchievement);
            Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.AddItem(reward.rewardID, reward.rewardValue, true, true);
            MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event(new List<ItemIdWithvalue>
            {
                new ItemIdWithvalue {ItemId = reward.rewardID, ItemValue = reward.rewardValue}
            }, false));
            SaveQuestDataFile();
            onClaimDailyQuestReward?.Invoke();
        }

        private void LoadQuestDataFile()
        {
            if (!File.Exists(dailyQuestDataPath)) return;
            try
            {
                playerData = Newtonsoft.Json.JsonConvert.DeserializeObject<DailyQuestData>(File.ReadAllText(dailyQuestDataPath)) ?? new DailyQuestData();
            }
            catch (Newtonsoft.Json.JsonException)
            {
                playerData = new DailyQuestData();
            }
        }

        private void SaveQuestDataFile()
        {
            File.WriteAllText(dailyQuestDataPath, Newtonsoft.Json.JsonConvert.SerializeObject(playerData));
        }
    }
}
