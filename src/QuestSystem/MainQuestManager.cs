/*
 * Keeps the player's main quest progress and persists it as JSON in the app's persistent data
 * folder. Progress arrives through ReportQuestDataEvent: star chapter quests take the chapter's
 * total stars, and other quests add the reported amount. Each report is saved at once, and a
 * FinishSomeMainQuesEvent goes out when the current level's target is met. FinishMainQuest levels
 * the quest up, grants the reward, saves and fires onClaimMainQuestReward. Player data is an array
 * of QuestDataStruct built to line up index by index with questDatabase.
 */
using GameEvent;
using GameEvent.Contracts;
using GameEvent.Events.Common;
using System.IO;
using UnityEngine;

namespace QuestSystem
{
    public class MainQuestManager : QuestManager
    {
        /// <summary>
        /// Static callback invoked after each claim; the entry button handler uses it to refresh
        /// its done mark.
        /// </summary>
        public static HandleOnSomethingHappen onClaimMainQuestReward;
        public static string mainQuestDataPath;
        [SerializeField]
        MainQuestData playerMainQuestData = new MainQuestData();

        public MainQuestData PlayerMainQuestData => playerMainQuestData;
        protected override void Awake()
        {
            // The path is set before base.Awake and the load, so it is ready for any save or load
            // that follows.
            mainQuestDataPath = Application.persistentDataPath + "/Main Quest Data.dat";
            base.Awake();

            // Loads saved data, or builds fresh data when no file exists.
            GetQuestDataFile();
        }
        private void Start()
        {
            // Listening starts in Start, after every Awake has run.
            eventDispatcher.AddListener<ReportQuestDataEvent>(HandleOnReported);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            eventDispatcher.RemoveListener<ReportQuestDataEvent>(HandleOnReported);
        }
        protected override void HandleOnReported(ReportQuestDataEvent @event)
        {
            // Star chapter quests take absolute progress. The enum offset from StarChap1 is the
            // chapter index, so StarChap3 queries chapter 2, and its total stars replace the
            // progress. Every other type adds the reported amount instead.
            if (@event.QuestType >= EQuestType.StarChap1 && @event.QuestType <= EQuestType.StarChap10)
            {
                int totalStar = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.MapDatabaseManager.GetTotalStar(@event.QuestType - EQuestType.StarChap1);
                playerMainQuestData.SetProgressForSpecificQuest(@event.QuestType, totalStar);
            }
            else
                playerMainQuestData.ArchiveAPartOfQuest(@event.QuestType, @event.Archive);

            // Saved on every report, so progress is kept even without a claim.
            SaveQuestDataFile();

            var questLevel = playerMainQuestData.GetCurrentQuestLevel(@event.QuestType);
            var levelDatabase = GetQuestDatabase(@event.QuestType).LevelDatabase;
            // The null check covers the fallback asset from GetQuestDatabase, whose level list is
            // never filled. A maxed quest, whose level equals the level count, dispatches nothing.
            if (levelDatabase != null && questLevel < levelDatabase.Count
                && playerMainQuestData.IsCompleteSomeQuest(@event.QuestType, levelDatabase[questLevel].questTarget))
            {
                eventDispatcher.Dispatch(new FinishSomeMainQuesEvent(@event.QuestType));
            }
        }
        protected override void HandleOnReInitDataEvent(ReInitDataEvent @event)
        {
            InitOrResetData();
        }
        private void GetQuestDataFile()
        {
            if (File.Exists(mainQuestDataPath))
                LoadQuestDataFile();
            else
                InitOrResetData();
        }
        /// <summary>
        /// Only JSON errors and a null result fall back to reset data; file read errors are not
        /// caught here.
        /// </summary>
        void LoadQuestDataFile()
        {
            try
            {
                var json = File.ReadAllText(mainQuestDataPath);
                var loadedData = Newtonsoft.Json.JsonConvert.DeserializeObject<MainQuestData>(json);
                // A file holding just null deserializes to null.
                if (loadedData == null)
                {
                    InitOrResetData();
                    return;
                }
                playerMainQuestData = loadedData;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                InitOrResetData();
            }
        }
        /// <summary>
        /// Rebuilds Data with one entry per database asset in the same order, each at level 0 with
        /// no progress, and overwrites the save file.
        /// </summary>
        private void InitOrResetData()
        {
            int questCount = GetQuestCount();
            playerMainQuestData.Data = new QuestDataStruct[questCount];

            QuestDataStruct questDataStruct = null;
            for (int i = 0; i < questCount; i++)
            {
                questDataStruct = new QuestDataStruct();
                questDataStruct.SetQuestType(questDatabase[i].QuestType);
                questDataStruct.currentLevel = 0;
                questDataStruct.currentProgress = 0;

                playerMainQuestData.Data[i] = questDataStruct;
            }

            SaveQuestDataFile();
        }
        /// <summary>
        /// Expects Data to line up with questDatabase by index, as InitOrResetData builds it. If no
        /// entry matches, nothing is granted, but the data is still saved and the callback still
        /// fires.
        /// </summary>
        public void FinishMainQuest(EQuestType quest)
        {
            int questCount = GetQuestCount();

            for (int i = 0; i < questCount; i++)
            {
                if (playerMainQuestData.Data[i].GetQuestType() == quest)
                {
                    // Read before LevelUpQuest so the reward is for the level just completed: a
                    // quest at level 2 grants level 2's reward and moves to level 3.
                    var currentQuestLevel = playerMainQuestData.Data[i].currentLevel;
                    // When KeepArchievement is false, progress restarts at 0 for the next level.
                    playerMainQuestData.Data[i].LevelUpQuest(questDatabase[i].KeepArchievement);

                    var rewards = questDatabase[i].GetQuestReward(currentQuestLevel);
                    Common.Utilities.Singleton<Managers.Inventory.InventoryManager>.Instance.AddItem(rewards.rewardID, rewards.rewardValue, true, true);

                    //show popup
                    UniRx.MessageBroker.Default.Publish(new OpenPopupShowRewardV1Event(new System.Collections.Generic.List<Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue>()
                    {
                        new Scene_Main_Menu.Special_Shop.Data.ItemIdWithvalue
                        {
                            ItemId = rewards.rewardID,
                            ItemValue = rewards.rewardValue
                        }
                    }, false));

                    AnalyticsManager.LogUnlockAchievementEvent(quest.ToString());
                    break;
                }
            }
            SaveQuestDataFile();

            if (onClaimMainQuestReward != null)
            {
                onClaimMainQuestReward();
            }
        }
        void SaveQuestDataFile()
        {
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(playerMainQuestData);
            File.WriteAllText(mainQuestDataPath, json);
        }
        /// <summary>
        /// Returns a new empty asset instead of null for an unknown type, so callers get an asset
        /// that may have no levels.
        /// </summary>
        public QuestElementDatabase GetQuestDatabase(EQuestType questType)
        {
            int questCount = GetQuestCount();

            for (int i = 0; i < questCount; i++)
            {
                if (questDatabase[i].QuestType == questType)
                    return questDatabase[i];
            }
            return new QuestElementDatabase();
        }
        public Sprite GetQuestIcon(EQuestType questType)
        {
            // Returns null when no asset has that type.
            foreach (var quest in QuestDatabase)
            {
                if (quest.QuestType.Equals(questType))
                    return quest.QuestIcon;
            }
            return null;
        }

        /// <summary>
        /// The whole player data as a JSON string. Setting a non-empty string replaces the data and
        /// saves it, while null or empty is only logged.
        /// </summary>
        public string JsonDataFormat
        {
            get => Newtonsoft.Json.JsonConvert.SerializeObject(playerMainQuestData);
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("MainQuest json value IsNullOrEmpty");
                    return;
                }
                playerMainQuestData = new MainQuestData();
                playerMainQuestData = Newtonsoft.Json.JsonConvert.DeserializeObject<MainQuestData>(value);
                SaveQuestDataFile();
            }
        }

        /// <summary>
        /// Returns the stored object itself, since QuestDataStruct is a class, so edits to it
        /// change the saved data. When no entry matches, a fresh default object is returned that is
        /// not part of the data.
        /// </summary>
        public QuestDataStruct GetQuestDataStructOfType(EQuestType questType)
        {
            foreach(var data in playerMainQuestData.Data)
            {
                if (data.questType.Equals(questType))
                    return data;
            }
            return new QuestDataStruct();
        }
        void LogCurrentQuestData()
        {
            for (int i = 0; i < GetQuestCount(); i++)
            {
                var data = playerMainQuestData.Data[i];
                Debug.Log(string.Format("{0} \nLevel: {1} & Progress: {2}", data.questType, data.currentLevel, data.currentProgress));
            }
        }
        /// <summary>
        /// True when any quest whose level is not maxed has progress at or over that level's
        /// target. Entries missing from a shorter Data array are logged and skipped.
        /// </summary>
        public bool HasQuestFinished()
        {
            var languages = playerMainQuestData.Data;
            for (int i = 0; i < questDatabase.Length; i++)
            {
                if (languages.Length <= i)
                {
                    Debug.LogError("MainQuestManager [PlayerData < QuestDatabase]");
                    continue;
                }
                var currentLevel = languages[i].currentLevel;

                if (currentLevel < questDatabase[i].LevelDatabase.Count)
                {
                    if (languages[i].currentProgress >= questDatabase[i].LevelDatabase[currentLevel].questTarget)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Serializable wrapper around the per-quest array; each lookup acts on the first entry of the
    /// given type.
    /// </summary>
    [System.Serializable]
    public class MainQuestData
    {
        [SerializeField]
        QuestDataStruct[] data = new QuestDataStruct[0];

        public QuestDataStruct[] Data { get => data; set => data = value; }

        /// <summary>
        /// Adds archive to the first matching entry's progress; an unknown type is ignored.
        /// </summary>
        public void ArchiveAPartOfQuest(EQuestType questType, int archive)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].questType == questType)
                {
                    data[i].currentProgress += archive;
                    break;
                }
            }
        }
        public void SetProgressForSpecificQuest(EQuestType questType, int value)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].questType == questType)
                {
                    data[i].currentProgress = value;
                    break;
                }

            }
        }
        /// <summary>
        /// Only the first entry of that type decides; the result is false when the type is absent.
        /// </summary>
        public bool IsCompleteSomeQuest(EQuestType questType, int target)
        {
            foreach (var element in data)
            {
                if (element.questType == questType)
                {
                    if (element.currentProgress >= target)
                        return true;
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns 0 both for a quest at level 0 and for an absent quest.
        /// </summary>
        public int GetCurrentQuestLevel(EQuestType questType)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i].questType == questType)
                {
                    return data[i].currentLevel;
                }
            }
            return 0;
        }
    }
    /// <summary>
    /// A mutable class despite its name, so changes made through any reference stay in the player
    /// data.
    /// </summary>
    [System.Serializable]
    public class QuestDataStruct
    {
        public EQuestType questType;
        public int currentLevel;
        public int currentProgress;

        /// <summary>
        /// Increments the level. Progress resets to 0 unless it is kept, so 15 stays 15 when kept
        /// and otherwise becomes 0.
        /// </summary>
        public void LevelUpQuest(bool isKeepArchievement)
        {
            currentLevel++;
            if (!isKeepArchievement)
                currentProgress = 0;
        }
        public EQuestType GetQuestType()
        {
            return questType;
        }
        public void SetQuestType(EQuestType type)
        {
            questType = type;
        }
    }
}
