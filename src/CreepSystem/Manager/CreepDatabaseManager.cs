/*
 * Keeps the creep catalog loaded from Resources next to the player's saved creep progress and team
 * slots, and answers stat, cost and team queries from both. The constructor loads the save file,
 * then the level-up cost tables, then the catalog. Only after that does it build defaults and
 * backfill catalog creeps missing from the save, because both of those steps read the catalog.
 * Lookups return clones of catalog templates, and for ids below 1000 the player's level and unlock
 * flag are laid over them. Changes go into the CreepData entries of PlayerCreepList and reach disk
 * through SaveData. Gold changes trigger a recount of the creeps that can level up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Utilities;
using CreepSystem.Data;
using CreepSystem.Models;
using GameConfigs;
using Gameplay;
using GameEvent;
using GameEvent.Events;
using GameEvent.Events.Creep;
using GameEvent.Events.Notification;
using GameEvent.Events.Reward;
using Hero.Models;
using Newtonsoft.Json;
using PlayerData;
using QuestSystem;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;
using Utilities = Common.Utilities;

namespace CreepSystem.Manager
{
    public class CreepDatabaseManager
    {
        /// <summary>
        /// Appended to a base directory to form the save path; DeleteData joins it directly to
        /// Application.persistentDataPath, so the leading slash is needed.
        /// </summary>
        private static string storageFile = "/creeppp.data";

        private Dictionary<CreepId, CreepVisual> _creepVisualList = new Dictionary<CreepId, CreepVisual>();
        /// <summary>
        /// Catalog templates keyed by id; callers receive clones, so their level and unlock edits
        /// never reach the template.
        /// </summary>
        private Dictionary<CreepId, BaseCreepModel> _allCreepDb = new Dictionary<CreepId, BaseCreepModel>();
        /// <summary>
        /// Player's saved state: one level and unlock entry per creep, plus the team slots.
        /// </summary>
        private CreepDataFile _creepData = new CreepDataFile();

        /// <summary>
        /// Gold cost tables keyed by star level 1 to 6; each table is indexed by current level
        /// minus one.
        /// </summary>
        private Dictionary<int, SingleValueConfig> levelupData = new Dictionary<int, SingleValueConfig>();

        public Dictionary<CreepId, CreepVisual> CreepVisualList
        {
            get { return _creepVisualList; }
            set { _creepVisualList = value; }
        }


        /// <summary>
        /// Clones of the catalog creeps with ids below 1000, the ones a player can own, in
        /// dictionary order.
        /// </summary>
        private List<BaseCreepModel> allCreep = new List<BaseCreepModel>();

        public List<BaseCreepModel> AllCreep
        {
            get { return allCreep; }
        }

        public CreepDataFile PlayerCreepData
        {
            get { return _creepData; }
            set { _creepData = value; }
        }

        private CompositeDisposable disposable = new CompositeDisposable();

        public CreepDatabaseManager()
        {
            LoadDatafile();
            ReadLevelupConfig();
            InitData();
            InitCreepData();
            UpdateMissingNewCreep();
            SetupListener();
        }

        ~CreepDatabaseManager()
        {
            Clean();
        }

        /// <summary>
        /// Star 1 uses the unsuffixed asset and star N the asset suffixed N−1; Dictionary.Add
        /// throws if this runs twice on one instance.
        /// </summary>
        private void ReadLevelupConfig()
        {
            SingleValueConfig config = Resources.Load("Data/Creep/CreepLevelupData") as SingleValueConfig;
            SingleValueConfig config2 = Resources.Load("Data/Creep/CreepLevelupData 1") as SingleValueConfig;
            SingleValueConfig config3 = Resources.Load("Data/Creep/CreepLevelupData 2") as SingleValueConfig;
            SingleValueConfig config4 = Resources.Load("Data/Creep/CreepLevelupData 3") as SingleValueConfig;
            SingleValueConfig config5 = Resources.Load("Data/Creep/CreepLevelupData 4") as SingleValueConfig;
            SingleValueConfig config6 = Resources.Load("Data/Creep/CreepLevelupData 5") as SingleValueConfig;
            levelupData.Add(1, config);
            levelupData.Add(2, config2);
            levelupData.Add(3, config3);
            levelupData.Add(4, config4);
            levelupData.Add(5, config5);
            levelupData.Add(6, config6);
        }

        /// <summary>
        /// Discards all saved progress, rebuilds locked level-1 defaults and four empty team slots
        /// from the catalog, and writes them to disk.
        /// </summary>
        public void ReInitData()
        {
            _creepData = new CreepDataFile();
            InitCreepData();
            SaveData();
        }

        /// <summary>
        /// Any gold change, or an explicit CheckCreepLevelup message, recomputes the level-up
        /// notification count; the subscriptions live in disposable until Clean.
        /// </summary>
        private void SetupListener()
        {
            MessageBroker.Default.Receive<MoneyValueChangeEvent>().Subscribe(@event =>
            {
                if (@event.Type == PlayerResourceType.Gold)
                {
                    CheckListCreepOwnCanLevelup();
                }
            }).AddTo(disposable);

            MessageBroker.Default.Receive<CheckCreepLevelup>().Subscribe(@event => { CheckListCreepOwnCanLevelup(); })
                .AddTo(disposable);
        }

        public void Clean()
        {
            disposable.Clear();
        }

        /// <summary>
        /// Star picks the table and currentLevel − 1 picks the entry, so a level-1 creep with 2
        /// stars pays entry 0 of the star-2 table; stars outside 1–6 throw KeyNotFoundException.
        /// </summary>
        public int GetGoldForLevelup(int star, int currentLevel)
        {
            return (int) levelupData[star].GetIndexValue(currentLevel - 1);
        }

        /// <summary>
        /// ToDictionary throws ArgumentException if two entries that Distinct keeps share an id,
        /// since Distinct only drops entries that compare equal.
        /// </summary>
        private void InitData()
        {
            CreepVisualCategory visualData = Resources.Load("Data/Creep/Creep Visual") as CreepVisualCategory;
            visualData.SetPrefabPath();
            List<CreepVisual> creepVisualList = visualData.CreepVisuals;
            List<BaseCreepModel> creepDataFromXml = visualData.CreepData;

            _creepVisualList = creepVisualList.Distinct().ToDictionary(x => x.Id, x => x);
            _allCreepDb = creepDataFromXml.Distinct().ToDictionary(x => x.CreepId, x => x);

            allCreep = new List<BaseCreepModel>();
            var tmp = _allCreepDb.Values.ToList();
            foreach (var creep in tmp)
            {
                // Ids of 1000 and above stay in the catalog for lookups but are never listed as
                // ownable.
                if ((int) creep.CreepId < 1000)
                {
                    allCreep.Add(creep.GetClone());
                }
            }
        }

        /// <summary>
        /// Whole player save as JSON. Setting it replaces the in-memory save and writes it to
        /// storageFile at once; null or empty input changes nothing.
        /// </summary>
        public string JsonDataFormat
        {
            get
            {
                return JsonConvert.SerializeObject(_creepData);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("CreepData json value IsNullOrEmpty");
                    return;
                }
                _creepData = new CreepDataFile();
                _creepData = JsonConvert.DeserializeObject<CreepDataFile>(value);
                Utilities.FileHelper.SaveDataToFile(_creepData, storageFile);
            }
        }

        /// <summary>
        /// Starts from the player-state clone returned by GetCreep, then forces the requested level
        /// before computing stats; the id must exist in the catalog.
        /// </summary>
        public HeroAttribute GetCreepAttribute(CreepId id, int level)
        {
            BaseCreepModel temp = GetCreep(id);
            temp.CreepLevel = level;
            return GetCreepAttribute(temp);
        }

        public CreepVisual GetCreepVisual(CreepId id)
        {
            if (_creepVisualList.ContainsKey(id))
            {
                return _creepVisualList[id];
            }

            return null;
        }

        /// <summary>
        /// Adds GainAttribute scaled by level times star to the result of GetCopy, not to
        /// model.CreepAttribute itself: a level-3, 2-star creep gains six times its per-step
        /// growth.
        /// </summary>
        public HeroAttribute GetCreepAttribute(BaseCreepModel model)
        {
            HeroAttribute attribute = new HeroAttribute();
            attribute = model.CreepAttribute.GetCopy();
            attribute.HeroBaseAttribute += model.GainAttribute * model.CreepLevel * model.StarLevel;
            attribute.CalculateAttribute(model.Type);
            return attribute;
        }

        /// <summary>
        /// Same level-times-star growth as GetCreepAttribute, reduced to CharacterBaseStats; an
        /// unknown id yields the type's default value.
        /// </summary>
        public CharacterBaseStats GetHenchmanBaseStats(CreepId id, int level)
        {
            BaseCreepModel temp = GetCreep(id);
            if (temp == null)
            {
                return default;
            }

            temp.CreepLevel = level;
            HeroAttribute attribute = new HeroAttribute();
            attribute = temp.CreepAttribute.GetCopy();
            attribute.HeroBaseAttribute += temp.GainAttribute * temp.CreepLevel * temp.StarLevel;
            attribute.CalculateAttribute(temp.Type);
            return attribute.GetCharacterBaseStats();
        }

        /// <summary>
        /// A missing or empty save is replaced by every ownable catalog creep, locked at level 1.
        /// An empty team list gets four None slots, which sets the team size the slot methods work
        /// with.
        /// </summary>
        private void InitCreepData()
        {
            if (_creepData == null || _creepData.PlayerCreepList.Count <= 0)
            {
                _creepData = new CreepDataFile();
                var tmp = _allCreepDb.Values.ToList();
                foreach (var creep in tmp)
                {
                    var newCreep = creep.GetClone();
                    if ((int) newCreep.CreepId < 1000)
                    {
                        newCreep.IsUnlock = false;
                        newCreep.CreepLevel = 1;
                        _creepData.PlayerCreepList.Add(newCreep.CreepId, newCreep.GetData());
                    }
                }
            }

            if (_creepData.TeamList.Count <= 0)
            {
                _creepData.TeamList.Add(CreepId.None);
                _creepData.TeamList.Add(CreepId.None);
                _creepData.TeamList.Add(CreepId.None);
                _creepData.TeamList.Add(CreepId.None);
            }
        }

        /// <summary>
        /// Adds ownable catalog creeps that a saved file lacks, locked at level 1, and leaves
        /// existing entries untouched; nothing is written to disk here.
        /// </summary>
        private void UpdateMissingNewCreep()
        {
            if (_creepData != null && _creepData.PlayerCreepList != null)
            {
                var tmp = _allCreepDb.Values.ToList();
                foreach (var creep in tmp)
                {
                    var newCreep = creep.GetClone();
                    if (!_creepData.PlayerCreepList.ContainsKey(newCreep.CreepId)
                        && (int) newCreep.CreepId < 1000)
                    {
                        newCreep.IsUnlock = false;
                        newCreep.CreepLevel = 1;
                        _creepData.PlayerCreepList.Add(newCreep.CreepId, newCreep.GetData());
                    }
                }
            }
        }

        /// <summary>
        /// Catalog clone with the caller's level and unlock flag, ignoring the player's save;
        /// returns null for unknown ids.
        /// </summary>
        public BaseCreepModel GetCreep(CreepId id, int level = 1, bool unlock = false)
        {
            if (_allCreepDb.ContainsKey(id))
            {
                var temp = _allCreepDb[id].GetClone();
                temp.CreepLevel = level;
                temp.IsUnlock = unlock;
                return temp;
            }

            return null;
        }

        /// <summary>
        /// The one-argument call binds to GetCreep(CreepId), so each result carries the saved level
        /// and unlock state. Unknown ids add null entries, keeping the output aligned with the
        /// input.
        /// </summary>
        public List<BaseCreepModel> GetCreeps(List<CreepData> creepData)
        {
            List<BaseCreepModel> tmp = new List<BaseCreepModel>();
            for (int i = 0; i < creepData.Count; i++)
            {
                tmp.Add(GetCreep(creepData[i].CreepId));
            }

            return tmp;
        }

        /// <summary>
        /// Ids below 1000 that have a save entry get the saved level and unlock flag. Other ids
        /// keep the template's values, and ids missing from the catalog return null.
        /// </summary>
        public BaseCreepModel GetCreep(CreepId id)
        {
            if (_allCreepDb.ContainsKey(id))
            {
                var temp = _allCreepDb[id].GetClone();

                if ((int) id < 1000)
                {
                    if (_creepData.PlayerCreepList.ContainsKey(id))
                    {
                        var value = _creepData.PlayerCreepList[id];
                        temp.CreepLevel = value.CreepLevel;
                        temp.IsUnlock = value.Unlock;
                    }
                }

                return temp;
            }

            Debug.Log("Khong so huu creep nay");

            return null;
        }

        /// <summary>
        /// Zero-based slot of the first occurrence of id, or -1 when it is not on the team.
        /// </summary>
        public int GetPositionOfCreep(CreepId id)
        {
            int pos = -1;
            if (_creepData.TeamList.Contains(id))
            {
                pos = _creepData.TeamList.IndexOf(id);
            }

            return pos;
        }

        /// <summary>
        /// A negative slot asks for the first empty one; if none is free the call only saves. An
        /// occupied slot is left as is, and a slot at or beyond the team size throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SetCreepToTeam(CreepId id, int slot = -1)
        {
            if (slot < 0)
            {
                slot = GetAvailableSlot();
            }

            if (slot >= 0)
            {
                if (_creepData.TeamList[slot] == CreepId.None)
                {
                    _creepData.TeamList[slot] = id;
                    SaveData();
                    EventDispatcherPortal.Dispatch(new CreepTeamChangedEvent());
                }
                else
                {
                    Debug.Log("slot nay co creep roi");
                }
            }

            SaveData();
        }

        /// <summary>
        /// Empties the first slot holding id and announces the team change; None or an absent id
        /// only logs.
        /// </summary>
        public void RemoveCreepFromTeam(CreepId id)
        {
            if (id != CreepId.None && _creepData.TeamList.Contains(id))
            {
                int pos = _creepData.TeamList.IndexOf(id);
                _creepData.TeamList[pos] = CreepId.None;

                SaveData();
                Singleton<EventDispatcher>.Instance.Dispatch(new CreepTeamChangedEvent());
            }
            else
            {
                Debug.Log("Khong co trong team");
            }

            SaveData();
        }

        /// <summary>
        /// True exactly when GetAvailableSlot would return a slot index.
        /// </summary>
        public bool IsAvailableTeamSlot()
        {
            for (int i = 0; i < _creepData.TeamList.Count; i++)
            {
                if (_creepData.TeamList[i] == CreepId.None)
                {
                    return true;
                }
            }

            return false;
        }

        public int GetAvailableSlot()
        {
            for (int i = 0; i < _creepData.TeamList.Count; i++)
            {
                if (_creepData.TeamList[i] == CreepId.None)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Charges UnlockValue of the creep's UnlockType and marks it unlocked, but only when the
        /// player can pay and it is still locked. A catalog id missing from the save is backfilled
        /// first. The id must be below 1000, since only such ids get a save entry for the lookup
        /// below.
        /// </summary>
        public void UnlockCreep(CreepId id, bool isOpenPopup = true)
        {
            if (_allCreepDb.ContainsKey(id))
            {
                if (!_creepData.PlayerCreepList.ContainsKey(id))
                {
                    UpdateMissingNewCreep();
                }

                var value = _creepData.PlayerCreepList[id];
                var creepData = _allCreepDb[id].GetClone();

                var unlockType = creepData.UnlockType;
                var unlockValue = creepData.UnlockValue;
                if (Utilities::Singleton<PlayerManager>.Instance.IsValueVaild(unlockType, unlockValue, true) &&
                    !value.Unlock)
                {
                    // The cost is passed negated.
                    Utilities::Singleton<PlayerManager>.Instance.ConsumeResourceValue(unlockType, -unlockValue, true);
                    creepData.IsUnlock = true;

                    // Stores the catalog clone with its unlock flag set, then notifies listeners,
                    // reports one owned creep to quests and, if asked, opens the reward popup.
                    UpdateCreepDb(creepData);
                    EventDispatcherPortal.Dispatch(new CreepUnlockEvent(creepData.CreepId));
                    EventDispatcherPortal.Dispatch(new ReportQuestDataEvent(EQuestType.OwnCreep, 1));
                    if (isOpenPopup)
                    {
                        EventDispatcherPortal.Dispatch(new OpenPopupCreepReward(creepData.CreepId));
                    }
                }

                // Written whether or not the unlock happened.
                SaveData();
            }
        }

        /// <summary>
        /// Rebuilds the creep from catalog plus save, pays the gold that the star's table sets for
        /// the current level, and raises the level by one. Levels stop at star times
        /// CREEP_LEVEL_MAX: with 2 stars and a max of 10, a level-20 creep is refused with no cost
        /// or message.
        /// </summary>
        public void LevelUp(CreepId id)
        {
            if (_creepData.PlayerCreepList.ContainsKey(id))
            {
                var value = _creepData.PlayerCreepList[id];
                var creepData = _allCreepDb[id].GetClone();
                creepData.CreepLevel = value.CreepLevel;
                creepData.IsUnlock = value.Unlock;
                var goldAmount = GetGoldForLevelup(creepData.StarLevel, creepData.CreepLevel);
                var maxLevelup = creepData.StarLevel * Singleton<GameConfigManager>.Instance.GetValue().CREEP_LEVEL_MAX;
                if (creepData.CreepLevel < maxLevelup)
                {
                    if (Singleton<PlayerManager>.Instance.IsValueVaild(PlayerResourceType.Gold, goldAmount, true))
                    {
                        Singleton<PlayerManager>.Instance.ConsumeResourceValue(PlayerResourceType.Gold, -goldAmount, true);

                        creepData.CreepLevel++;
                        UpdateCreepDb(creepData);
                        EventDispatcherPortal.Dispatch(new CreepLevelUpEvent(creepData.CreepId, creepData.CreepLevel));
                        EventDispatcherPortal.Dispatch(new ReportQuestDataEvent(EQuestType.UpgradeCreep, 1));
                        SaveData();
                    }
                    else
                    {
                        Debug.Log("Het Tien");
                    }
                }
            }
            else
            {
                Debug.Log("Chua co con nay");
            }
        }

        /// <summary>
        /// Overwrites the save entry for the creep's id with a fresh snapshot of id, level and
        /// unlock flag; SaveData must follow to persist it.
        /// </summary>
        public void UpdateCreepDb(BaseCreepModel creep)
        {
            _creepData.PlayerCreepList[creep.CreepId] = creep.GetData();
        }

        /// <summary>
        /// Counts unlocked creeps below their level cap whose next level costs no more than current
        /// gold. Each creep is checked against the full balance, so 100 gold and two creeps at 60
        /// each give a count of 2. The count is published as the CreepCanLevelUp notification
        /// value.
        /// </summary>
        public void CheckListCreepOwnCanLevelup()
        {
            var creeps = _creepData.PlayerCreepList.Values.ToList();
            var currentGold = Utilities::Singleton<PlayerManager>.Instance.GetValue(PlayerResourceType.Gold);
            var creepCountCanLevelup = 0;
            foreach (var creep in creeps)
            {
                if (creep.Unlock)
                {
                    var currentCreep = GetCreep(creep.CreepId);

                    var maxLevelup = currentCreep.StarLevel *
                                     Singleton<GameConfigManager>.Instance.GetValue().CREEP_LEVEL_MAX;
                    if (creep.CreepLevel < maxLevelup)
                    {
                        var goldAmount = GetGoldForLevelup(currentCreep.StarLevel, creep.CreepLevel);
                        if (goldAmount <= currentGold)
                        {
                            creepCountCanLevelup++;
                        }
                    }
                }
            }

            MessageBroker.Default.Publish(
                new OnSetNotificationValueEvent(GameNotification.NotiCategory.CreepCanLevelUp, creepCountCanLevelup));
        }

        /// <summary>
        /// Replaces the in-memory save with the file's contents; during construction a null result
        /// is rebuilt by InitCreepData.
        /// </summary>
        public void LoadDatafile()
        {
            _creepData = Utilities.FileHelper.LoadPlayerResourceFromFile<CreepDataFile>(storageFile);
        }

        public void SaveData()
        {
            Utilities.FileHelper.SaveDataToFile(_creepData, storageFile);
        }

        /// <summary>
        /// Removes only the file; a running instance keeps its in-memory data and writes it back on
        /// its next SaveData.
        /// </summary>
        public static void DeleteData()
        {
            if (File.Exists(Application.persistentDataPath + storageFile))
            {
                File.Delete(Application.persistentDataPath + storageFile);
            }
        }

        /// <summary>
        /// One CreepUnitData per input entry, in input order.
        /// </summary>
        public List<CreepUnitData> GetCreepUnitList(List<CreepMinimalData> creepMinimalList)
        {
            List<CreepUnitData> unitDataList = new List<CreepUnitData>();
            foreach (var minimalData in creepMinimalList)
            {
                unitDataList.Add(GetCreepUnitData(minimalData));
            }

            return unitDataList;
        }

        /// <summary>
        /// Uses catalog values at the given level with the unlock flag false, not the player's
        /// save. A visual entry for the id is required because the icon is read from it.
        /// </summary>
        public CreepUnitData GetCreepUnitData(CreepMinimalData creepMinimalData)
        {
            BaseCreepModel baseCreep = GetCreep(creepMinimalData.CreepId, creepMinimalData.CreepLevel);
            CreepVisual visual = GetCreepVisual(creepMinimalData.CreepId);

            CreepUnitData modelData = new CreepUnitData
            {
                CreepId = baseCreep.CreepId,
                CountPerWave = baseCreep.NumberCreepPerWave,
                CooldownTime = baseCreep.ColddownTime,
                EnergyToCall = baseCreep.EnergyCost,
                CreepLevel = baseCreep.CreepLevel,
                creepAvatar = visual.Icon
            };

            HeroAttribute attribute = GetCreepAttribute(baseCreep);
            // Each factor is applied to the result of the previous one, in list order.
            if (creepMinimalData.AttributeFactorList != null && creepMinimalData.AttributeFactorList.Count > 0)
            {
                foreach (var item in creepMinimalData.AttributeFactorList)
                {
                    attribute = attribute.ModifiAttribute(item);
                }
            }

            modelData.BaseStats = attribute.GetCharacterBaseStats();

            return modelData;
        }
    }
}
