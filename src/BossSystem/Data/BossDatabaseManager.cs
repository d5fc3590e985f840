/*
 * Runtime service for bosses. It loads boss definitions and visuals from Resources, keeps the
 * player's BossData save, and applies damage, kills, refills and resets to it. The constructor's
 * order matters: the daily and chapter groupings are built before LoadData, because a fresh or
 * expired save is rebuilt from today's daily group and from the event list. Daily and event
 * records are addressed by list index, matching today's star-sorted daily group and BossListEvent.
 * Several mutators persist through SaveData and announce changes through the event dispatcher,
 * while others only change memory and rely on a later save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.BossSystem.Data;
using Common.Utilities;
using CreepSystem.Models;
using Database;
using GameConfigs;
using GameEvent;
using GameEvent.Events.Boss;
using GameEvent.Events.Popup;
using Hero.Manager;
using UniRx;
using UnityEngine;

namespace BossSystem.Data
{
    public class BossDatabaseManager
    {
        /// <summary>
        /// DeleteData appends this to Application.persistentDataPath, and FileHelper receives it
        /// as-is for loading and saving.
        /// </summary>
        public static string storageFile = "/bossssss.dat"; //this is file Name

        private BossDataReader _bossDataReader;

        private List<BossModel> _bossList = new List<BossModel>();
        private List<BossModel> _bossListEvent = new List<BossModel>();

        private Dictionary<BossId, List<BossModel>> _dailyBossList =
            new Dictionary<BossId, List<BossModel>>();

        private Dictionary<int, List<BossModel>> _chapterBossList = new Dictionary<int, List<BossModel>>();

        /// <summary>
        /// Built by InitVisual and keyed by BossId for prefab path lookups.
        /// </summary>
        private Dictionary<BossId, BossVisual> _bossVisuals = new Dictionary<BossId, BossVisual>();

        private BossData _bossData;

        private HeroDatabaseManager _heroDatabaseManager;

        private BossVisualCategory _bossVisualCategory;

        private BossDatabase bossDatabase;

        private BossRewardDatabase bossRewardDatabase;

        public static readonly int WBossResetHour = 6;
        /// <summary>
        /// Resources.Load results are used without null checks, so a missing asset throws here.
        /// _heroDatabaseManager is assigned last; LoadData does not use it, but AddNewChapterBoss
        /// does.
        /// </summary>
        public BossDatabaseManager()
        {
            bossDatabase = Resources.Load("Data/HeroData/Boss Data") as BossDatabase;
            bossRewardDatabase = Resources.Load("Data/Boss Reward Data") as BossRewardDatabase;
            _bossList = bossDatabase.BossList;
            _bossListEvent = bossDatabase.BossEvent;
            PrepareDailyBossData();
            PrepareChapterBoss();
            LoadData();
            InitVisual();
            _heroDatabaseManager = Singleton<DatabaseManager>.Instance.HeroDatabaseManager;
        }

        public BossData BossData
        {
            get { return _bossData; }
            set { _bossData = value; }
        }

        public BossRewardDatabase RewardDatabase
        {
            get { return bossRewardDatabase; }
            set { bossRewardDatabase = value; }
        }

        public Dictionary<BossId, BossVisual> BossVisuals
        {
            get { return _bossVisuals; }
        }

        /// <summary>
        /// Same grouping as BossDataReader, applied to the asset's list: daily bosses per BossId,
        /// sorted ascending by Star. A boss's sorted position is its index in DailyBossdDataList.
        /// </summary>
        private void PrepareDailyBossData()
        {
            for (int i = 0; i < _bossList.Count; i++)
            {
                var boss = _bossList[i];
                var bossId = boss.BossId;
                if (boss.BossType == BossType.DailyBoss)
                {
                    if (!_dailyBossList.ContainsKey(bossId))
                    {
                        _dailyBossList.Add(bossId, new List<BossModel>());
                    }
                    _dailyBossList[bossId].Add(boss);
                }
            }

            var keys = _dailyBossList.Keys.ToList();
            for (int i = 0; i < _dailyBossList.Keys.Count; i++)
            {
                _dailyBossList[keys[i]].Sort();
            }
        }

        /// <summary>
        /// Discards the current save and writes a fresh one with today's daily bosses and event
        /// bosses at full health and world boss chances refilled.
        /// </summary>
        public void ReInitData()
        {
            _bossData = new BossData();
            InitBossData();
            FileHelper.SaveDataToFile(_bossData, storageFile);
        }

        /// <summary>
        /// Groups chapter bosses by StageId in asset order; GetRandomChapterBoss picks from these
        /// groups.
        /// </summary>
        private void PrepareChapterBoss()
        {
            for (int i = 0; i < _bossList.Count; i++)
            {
                var boss = _bossList[i];
                var stageId = boss.StageId;
                if (boss.BossType == BossType.ChapterBoss)
                {
                    if (!_chapterBossList.ContainsKey(stageId))
                    {
                        _chapterBossList.Add(stageId, new List<BossModel>());
                    }
                    _chapterBossList[stageId].Add(boss);
                }
            }
        }

        /// <summary>
        /// Distinct removes equal entries, but two distinct visuals sharing a BossId still make
        /// ToDictionary throw.
        /// </summary>
        private void InitVisual()
        {
            _bossVisualCategory = Resources.Load("Data/Boss Visual Data") as BossVisualCategory;
            var visualList = _bossVisualCategory.VisualList;

            _bossVisuals = visualList.Distinct().ToDictionary(x => x.BossId, x => x);
        }

        /// <summary>
        /// Joins the category's folder path with the boss's prefab name. An id without a visual
        /// entry throws KeyNotFoundException.
        /// </summary>
        public string GetBossPrefabPath(BossId bossId, bool isVisual)
        {
            if (isVisual)
            {
                return _bossVisualCategory.VisualPath + _bossVisuals[bossId].prefabVisualName;
            }
            else
            {
                return _bossVisualCategory.GameplayPath + _bossVisuals[bossId].prefapGameplayName;
            }
        }

        /// <summary>
        /// Returns a copy of the struct, so changing the result does not touch the save.
        /// </summary>
        public WorldBossData GetWorldBossData()
        {
            return _bossData.WBossData;
        }

        /// <summary>
        /// Counts the daily bosses still alive; dead ones hold exactly 0 because the HP setter
        /// clamps.
        /// </summary>
        public int GetDailyBossAvailable()
        {
            int count = 0;
            for (int i = 0; i < _bossData.DailyBossdDataList.Count; i++)
            {
                if (_bossData.DailyBossdDataList[i].CurrentHp > 0)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Returns the first definition whose BossId is WBoss, or null when there is none.
        /// </summary>
        public BossModel GetWorldBoss()
        {
            for (int i = 0; i < _bossList.Count; i++)
            {
                if (_bossList[i].BossId == BossId.WBoss)
                {
                    return _bossList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// star is used directly as an index into BossListEvent, so it must be within the list's
        /// range.
        /// </summary>
        public BossModel GetBossEvent(int star)
        {
            return _bossListEvent[star];
        }

        /// <summary>
        /// Today's group key is DayOfWeek plus one: Sunday (0) maps to BossId value 1, Monday to 2,
        /// and Saturday to 7. A day with no daily group throws KeyNotFoundException.
        /// </summary>
        public List<BossModel> GetDailyBoss()
        {
            var date = new DateTime(DateTime.Now.Ticks);

            return _dailyBossList[(BossId)((int)date.DayOfWeek + 1)];
        }

        public List<BossModel> GetDailyBoss(BossId id)
        {
            return _dailyBossList[id];
        }

        /// <summary>
        /// Picks a random hero for the stage, overrides that hero's star and level, and builds a
        /// chapter boss from its base attribute at stageId + 1. A matching ChapterBossData with
        /// full health and the current time is appended to the save. Nothing is saved here, and the
        /// returned BossModel is not kept in any list.
        /// </summary>
        public BossModel AddNewChapterBoss(int stageId, int level = 30, int star = 6)
        {
            var hero = _heroDatabaseManager.GetRandomHeroByStage(stageId);
            hero.HeroStar = star;
            hero.HeroLevel = level;

            var boss = new BossModel();

            boss.BossType = BossType.ChapterBoss;
            boss.Attribute = hero.GetHeroBaseAttribute(stageId + 1);
            boss.Attribute.CalculateAttribute();
            boss.Name = hero.HeroName;
            boss.Star = hero.HeroStar;
            boss.Level = hero.HeroLevel;
            boss.LifeTime = Singleton<GameConfigManager>.Instance.GetValue().ChapterBossLifeTime;
            var chapterBoss = new ChapterBossData();
            chapterBoss.HeroId = hero.HeroId;
            chapterBoss.CurrentHp = boss.Attribute.Health;
            chapterBoss.DiscoverTime = new DateTime(DateTime.Now.Ticks).Ticks;

            _bossData.ChapterBossDataList.Add(chapterBoss);

            return boss;
        }

        /// <summary>
        /// UnityEngine.Random.Range with ints excludes the upper bound, so idx is always a valid
        /// index. A stage without chapter bosses throws on the dictionary lookup.
        /// </summary>
        public BossModel GetRandomChapterBoss(int stageId)
        {
            var randomPick = _chapterBossList[stageId];

            var idx = UnityEngine.Random.Range(0, randomPick.Count);

            return randomPick[idx];
        }

        /// <summary>
        /// A daily boss is killed and announced only while it is still alive, and the HP setter
        /// records its death time. A chapter boss is set to 0 unconditionally. Neither branch
        /// saves.
        /// </summary>
        public void KillBoss(BossType type, int id)
        {
            if (type == BossType.DailyBoss)
            {
                if (_bossData.DailyBossdDataList[id].CurrentHp > 0)
                {
                    _bossData.DailyBossdDataList[id].CurrentHp = 0;
                    Debug.Log($"You Killed The {type}, id : {id}");
                    Singleton<EventDispatcher>.Instance.Dispatch(new RefreshDailyBossDataEvent());
                }
            }
            else if (type == BossType.ChapterBoss)
            {
                _bossData.ChapterBossDataList[id].CurrentHp = 0;
            }
        }

        /// <summary>
        /// Any hp at or below zero marks the boss dead through the setter. The change is saved
        /// before the refresh event goes out.
        /// </summary>
        public void SetDailyBossHp(int id, int hp)
        {
            _bossData.DailyBossdDataList[id].CurrentHp = hp;
            SaveData();
            Singleton<EventDispatcher>.Instance.Dispatch(new RefreshDailyBossDataEvent());
        }

        /// <summary>
        /// Works like SetDailyBossHp for event bosses, but announces the change through UniRx
        /// MessageBroker instead of the event dispatcher.
        /// </summary>
        public void SetEventBossHp(int id, int hp)
        {
            _bossData.EventBossData[id].CurrentHp = hp;
            SaveData();
            MessageBroker.Default.Publish(new DradaNo.Base.GameEvents.RefreshEventBoss());
        }

        /// <summary>
        /// World boss damage is added to the score in the save's WBossData and the same amount is
        /// pushed to the cloud service. Daily damage applies only to a living boss; for example,
        /// 500 HP hit for 700 becomes 0 with a death time. The save is written after every call,
        /// even for boss types with no branch.
        /// </summary>
        public void SetDamageToBoss(BossType bossType, int id, long damage)
        {
            switch (bossType)
            {
                case BossType.WorldBoss:
                    _bossData.WBossData.TotalDamage += damage;
                    GameSingleton.Instance.CloudDataManager.PushWorldBossScore(damage);
                    Singleton<EventDispatcher>.Instance.Dispatch(new RefreshDailyBossDataEvent());
                    break;
                case BossType.DailyBoss:
                    if (_bossData.DailyBossdDataList[id].CurrentHp > 0)
                    {
                        _bossData.DailyBossdDataList[id].CurrentHp -= (int)damage;
                        Debug.Log($"You Dealed {damage} damage to {bossType} have id : {id}");
                        Singleton<EventDispatcher>.Instance.Dispatch(new RefreshDailyBossDataEvent());
                    }
                    break;
                case BossType.ChapterBoss:
                    _bossData.ChapterBossDataList[id].CurrentHp -= (int)damage;
                    break;
                default:
                    break;
            }
            SaveData();
        }

        public int[] GetBossReward()
        {
            return new int[1];
        }

        #region Data

        /// <summary>
        /// A missing save is built fresh. Otherwise the stored ResetTime is compared with today's
        /// reset hour. With DailyBossResetTime at 6 and ResetTime at yesterday 06:00, the gap is
        /// exactly one day, so daily and event bosses reset. With ResetTime at today 06:00, the gap
        /// is zero and nothing resets. World boss chances are checked in both paths.
        /// </summary>
        private void LoadData()
        {
            _bossData = FileHelper.LoadPlayerResourceFromFile<BossData>(storageFile);

            if (_bossData == null)
            {
                _bossData = new BossData();
                InitBossData();
            }
            else
            {
                _bossData.FixMissingData();
                // if over 1 day from last day reset, reset
                var lastUpdate = _bossData.ResetTime;
                var resetTime = DateTime.Today.Ticks + Singleton<GameConfigManager>.Instance.Config.DailyBossResetTime * TimeHelper.OneHour;

                var diff = resetTime - lastUpdate;
                if (diff >= TimeHelper.OneDay)
                {
                    DailyReset();
                }
                CheckWBossAtkChange();
            }
        }

        public void SaveData()
        {
            FileHelper.SaveDataToFile(_bossData, storageFile);
        }

        /// <summary>
        /// The getter serializes the whole save with Newtonsoft.Json. The setter ignores null or
        /// empty text with a warning. Otherwise it replaces the save with the deserialized object
        /// and writes it to storageFile.
        /// </summary>
        public string JsonDataFormat
        {
            get
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(_bossData);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Debug.LogWarning("BossData json value IsNullOrEmpty");
                    return;
                }
                _bossData = new BossData();
                _bossData = Newtonsoft.Json.JsonConvert.DeserializeObject<BossData>(value);
                FileHelper.SaveDataToFile(_bossData, storageFile);
            }
        }

        public List<BossModel> BossListEvent { get => _bossListEvent; private set => _bossListEvent = value; }

        /// <summary>
        /// ResetEventBoss saves before ResetTime is set here. The file therefore keeps the
        /// reset-hour ResetTime from ResetDailyBoss until the next SaveData, while in memory
        /// ResetTime ends at today's midnight.
        /// </summary>
        private void InitBossData()
        {
            ResetDailyBoss();
            ResetWorldBoss();
            ResetEventBoss();
            _bossData.ResetTime = DateTime.Today.Ticks;
        }

        /// <summary>
        /// Rebuilds one record per event definition, with Id equal to its index. DeathTime is
        /// written after CurrentHp because the setter stamps a death time when health is zero or
        /// less. The flag is cleared only on the daily reset path.
        /// </summary>
        public void ResetEventBoss(bool isDaylyReset = false)
        {
            var eventBoss = new List<DailyBossdData>();

            for (int i = 0; i < _bossListEvent.Count; i++)
            {
                var bossData = new DailyBossdData();
                bossData.Id = i;
                bossData.CurrentHp = _bossListEvent[i].Attribute.Health;
                bossData.DeathTime = -1;
                eventBoss.Add(bossData);
            }
            _bossData.EventBossData = eventBoss;

            if(isDaylyReset)
                _bossData.eventBossResetFlag = 0;

            SaveData();
        }

        /// <summary>
        /// Replaces the daily records with today's group in sorted order, each at full health, and
        /// moves ResetTime to today's reset hour. It dispatches a refresh but does not save.
        /// </summary>
        private void ResetDailyBoss()
        {
            var dailyBossList = new List<DailyBossdData>();

            var dailyBoss = GetDailyBoss();
            for (int i = 0; i < dailyBoss.Count; i++)
            {
                var bossData = new DailyBossdData();
                bossData.Id = i;
                bossData.CurrentHp = dailyBoss[i].Attribute.Health;
                bossData.DeathTime = -1;
                dailyBossList.Add(bossData);
            }
            _bossData.DailyBossdDataList = dailyBossList;
            _bossData.ResetTime = DateTime.Today.Ticks + Singleton<GameConfigManager>.Instance.Config.DailyBossResetTime * TimeHelper.OneHour;
            Singleton<EventDispatcher>.Instance.Dispatch(new RefreshDailyBossDataEvent());
        }

        /// <summary>
        /// Revives each dead daily boss once the time measured from its death reaches
        /// DailyBossResetTime hours, restoring health from today's group at the same index. Only
        /// memory changes.
        /// </summary>
        public void CheckAndResetDailyBoss()
        {
            var currData = _bossData.DailyBossdDataList;
            var boss = GetDailyBoss();

            for (int i = 0; i < currData.Count; i++)
            {
                var bossData = currData[i];
                if (bossData.CurrentHp <= 0)
                {
                    var deathTime = bossData.DeathTime;

                    if (TimeHelper.GetDiffFromNowInTicks(deathTime) >= Singleton<GameConfigManager>.Instance.Config.DailyBossResetTime * TimeHelper.OneHour)
                    {
                        bossData.CurrentHp = boss[i].Attribute.Health;
                        bossData.DeathTime = -1;
                        Singleton<EventDispatcher>.Instance.Dispatch(new RefreshDailyBossDataEvent());
                    }
                }
            }
        }

        /// <summary>
        /// Restores full health immediately; DeathTime keeps whatever it last held.
        /// </summary>
        public void ForceResetBoss(int id)
        {
            var data = _bossData.DailyBossdDataList[id];
            var boss = GetDailyBoss();
            data.CurrentHp = boss[id].Attribute.Health;
            SaveData();
            Singleton<EventDispatcher>.Instance.Dispatch(new RefreshDailyBossDataEvent());
        }

        /// <summary>
        /// The new struct's chance timer starts at today's midnight, so the check right after moves
        /// it to the first interval boundary past now.
        /// </summary>
        private void ResetWorldBoss()
        {
            var wBossData = new WorldBossData(0, Singleton<GameConfigManager>.Instance.Config.WBOSS_ATK_CHANGE, 0);
            _bossData.WBossData = wBossData;
            CheckWBossAtkChange();
        }

        /// <summary>
        /// LastTimeResetChance holds the next refill moment, and 0 is treated as today's midnight.
        /// Once now passes it, the moment advances in WBOSS_RESET_INVERTAL-hour steps until it lies
        /// after now, and chances are set back to WBOSS_ATK_CHANGE. For example, with 12-hour
        /// steps, a stored today 00:00 and now 13:00 step to 12:00 and then to tomorrow 00:00.
        /// Nothing is saved here.
        /// </summary>
        public void CheckWBossAtkChange()
        {
            var currTime = DateTime.Now.Ticks;
            var needResetTime = _bossData.WBossData.LastTimeResetChance;
            if (needResetTime == 0)
            {
                needResetTime = new DateTime(DateTime.Today.Ticks).Ticks;
            }
            if (currTime > needResetTime)
            {
                var delayPerReset = TimeHelper.OneHour * Singleton<GameConfigManager>.Instance.Config.WBOSS_RESET_INVERTAL;
                while (currTime > needResetTime)
                {
                    needResetTime += delayPerReset;
                }
                _bossData.WBossData.LastTimeResetChance = needResetTime;
                _bossData.WBossData.CurrentChanceAttack = Singleton<GameConfigManager>.Instance.Config.WBOSS_ATK_CHANGE;
            }
        }

        /// <summary>
        /// World boss data is not touched here; its chances follow their own timer.
        /// </summary>
        private void DailyReset()
        {
            ResetDailyBoss();
            ResetEventBoss(true);
        }

        public int GetWBossAtkChance()
        {
            return BossData.WBossData.CurrentChanceAttack;
        }

        /// <summary>
        /// Answers from the cloud's remaining turn count, not from the local CurrentChanceAttack.
        /// With fireEvent set, a popup reports that no chances remain.
        /// </summary>
        public bool WBossAtkChanceAvailable(bool fireEvent = false)
        {
            if (fireEvent && GameSingleton.Instance.CloudDataManager.GetWorldBossTurnLeft() <= 0)
                EventDispatcherPortal.Dispatch(new OpenMessagePopupEvent(GameSettingManager.GetString("WbossRunoutOfChance")));
            return GameSingleton.Instance.CloudDataManager.GetWorldBossTurnLeft() > 0;
        }

        /// <summary>
        /// Static, so it removes the save file without needing a manager instance; the in-memory
        /// BossData of an existing manager is unaffected.
        /// </summary>
        public static void DeleteData()
        {
            if (System.IO.File.Exists(Application.persistentDataPath + storageFile))
            {
                System.IO.File.Delete(Application.persistentDataPath + storageFile);
            }
        }

        #endregion Data
    }
}
