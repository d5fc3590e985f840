/*
 * Holds the player's saved boss progress and the model that describes each boss. BossData is the
 * root saved object. It owns one hit-point record per daily boss and per event boss
 * (DailyBossdData), the chapter boss records (ChapterBossData) and a single WorldBossData struct.
 * The manager addresses daily and event records by their list index. BossModel carries a boss's
 * fixed stats and rewards, and sorts by star.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CreepSystem.Models;
using DradaNo.Base;
using GameEvent;
using Hero.Data;
using Hero.Models;
using UnityEngine;

namespace BossSystem.Data
{
    [Serializable]
    public class BossData : SaveableClass
    {
        /// <summary>
        /// thoi gian tu dem, neu = 0 chua tung dc su dung -> reset
        /// </summary>
        [SerializeField]
        public long ResetTime;

        [SerializeField]
        public int LastBossId;

        [SerializeField]
        [OptionalField]
        public int idNotification;

        /// <summary>
        /// thong bao trang thai reset ve 0 mac dinh
        /// </summary>
        [SerializeField]
        [OptionalField]
        public int eventBossResetFlag;

        [SerializeField]
        public List<DailyBossdData> DailyBossdDataList = new List<DailyBossdData>();

        /// <summary>
        /// OptionalField lets saves written without this list still load; FixMissingData then
        /// replaces the resulting null with an empty list.
        /// </summary>
        [SerializeField]
        [OptionalField]
        public List<DailyBossdData> EventBossData = new List<DailyBossdData>();

        [SerializeField]
        public List<ChapterBossData> ChapterBossDataList = new List<ChapterBossData>();

        /// <summary>
        /// This is a public field, not a property, so manager code such as
        /// _bossData.WBossData.TotalDamage += d changes the stored struct itself rather than a
        /// copy.
        /// </summary>
        [SerializeField]
        public WorldBossData WBossData = new WorldBossData();

        /// <summary>
        /// Recreates every collection and starts the world boss with 0 attacks, 3 chances and 0
        /// damage. idNotification starts at -1, while the other ints keep 0.
        /// </summary>
        public BossData()
        {
            DailyBossdDataList = new List<DailyBossdData>();
            ChapterBossDataList = new List<ChapterBossData>();
            EventBossData = new List<DailyBossdData>();
            WBossData = new WorldBossData(0, 3, 0);
            LastBossId = 0;
            idNotification = -1;
        }

        /// <summary>
        /// Called after an existing save is loaded. Only EventBossData is checked, so any other
        /// null collection stays null.
        /// </summary>
        public void FixMissingData()
        {
            if (EventBossData == null)
            {
                EventBossData = new List<DailyBossdData>();
            }
        }
    }

    [Serializable]
    public class DailyBossdData
    {
        [SerializeField]
        private int _id;

        [SerializeField]
        private int _currentHp;

        [SerializeField]
        private long _deathTime;

        public DailyBossdData()
        {
        }

        public DailyBossdData(int id, int currentHp, long deathTime)
        {
            _id = id;
            _currentHp = currentHp;
            _deathTime = deathTime;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Any value at or below zero is clamped to 0 and stamps DeathTime with the current local
        /// ticks. For example, 500 HP minus 700 stores 0 with the death time set. Assigning 0 to an
        /// already dead boss moves its death time forward, which is why resets write DeathTime
        /// after CurrentHp.
        /// </summary>
        public int CurrentHp
        {
            get { return _currentHp; }
            set
            {
                _currentHp = value;
                if (_currentHp <= 0)
                {
                    _deathTime = DateTime.Now.Ticks;
                    _currentHp = 0;
                }
            }
        }

        /// <summary>
        /// Resets set it to -1 for a living boss. Otherwise it holds the ticks of the moment HP
        /// reached zero, and CheckAndResetDailyBoss times the respawn from it.
        /// </summary>
        public long DeathTime
        {
            get { return _deathTime; }
            set { _deathTime = value; }
        }
    }

    [Serializable]
    public class ChapterBossData
    {
        [SerializeField]
        private HeroId heroId;

        [SerializeField]
        private int _currentHp;

        [SerializeField]
        private long _discoverTime;

        public ChapterBossData()
        {
        }

        public ChapterBossData(HeroId id, int currentHp, long discoverTime)
        {
            heroId = id;
            _currentHp = currentHp;
            _discoverTime = discoverTime;
        }

        public HeroId HeroId
        {
            get { return heroId; }
            set { heroId = value; }
        }

        /// <summary>
        /// Negative values clamp to 0. Unlike the daily record, no time is recorded when the boss
        /// dies.
        /// </summary>
        public int CurrentHp
        {
            get { return _currentHp; }
            set
            {
                _currentHp = value;
                if (_currentHp < 0)
                {
                    _currentHp = 0;
                }
            }
        }

        public long DiscoverTime
        {
            get { return _discoverTime; }
            set { _discoverTime = value; }
        }
    }

    /// <summary>
    /// Because this is a struct, a getter or a local variable hands out a copy, and changes made to
    /// that copy are lost.
    /// </summary>
    [Serializable]
    public struct WorldBossData
    {
        [SerializeField]
        private int _totalAttackTime;

        [SerializeField]
        private int _currentChanceAttack;

        [SerializeField]
        private long _totalDamage;

        [SerializeField]
        private long _lastTimeResetChance;

        [SerializeField]
        private long rank;

        /// <summary>
        /// Backing store for both Rank and TotalDamage. SaveCurrentScore replaces it as a whole.
        /// </summary>
        [OptionalField]
        Services.PlayerInfo playerRankInfo;

        /// <summary>
        /// LastTimeResetChance starts at today's local midnight, so the manager's next chance check
        /// advances it from there. totalDamage goes into _totalDamage, which the TotalDamage
        /// property does not read.
        /// </summary>
        public WorldBossData(int totalAttackTime, int currentChanceAttack, int totalDamage)
        {
            _totalAttackTime = totalAttackTime;
            _currentChanceAttack = currentChanceAttack;
            _totalDamage = totalDamage;
            _lastTimeResetChance = new DateTime(DateTime.Today.Ticks).Ticks;
            rank = -1;
            playerRankInfo = default(Services.PlayerInfo);
        }

        public void SaveCurrentScore(Services.PlayerInfo playerInfo)
        {
            playerRankInfo = playerInfo;
        }

        public int TotalAttackTime
        {
            get { return _totalAttackTime; }
            set { _totalAttackTime = value; }
        }

        public int CurrentChanceAttack
        {
            get { return _currentChanceAttack; }
            // Every assignment, even of an unchanged value, dispatches a stamina change event
            // carrying the new count.
            set
            {
                _currentChanceAttack = value;
                EventDispatcherPortal.Dispatch(new GameEvent.Events.Boss.WBossStaminaChangeEvent(_currentChanceAttack));
            }
        }

        public long Rank { get { return playerRankInfo.rank; } }

        /// <summary>
        /// Reads and writes the score inside playerRankInfo, not _totalDamage.
        /// </summary>
        public long TotalDamage { get { return playerRankInfo.score; } set { playerRankInfo.score = value; } }

        public long LastTimeResetChance
        {
            get { return _lastTimeResetChance; }
            set { _lastTimeResetChance = value; }
        }
    }

    [Serializable]
    public class BossModel : System.IComparable<BossModel>
    {
        [SerializeField]
        private int _id;

        [SerializeField]
        private BossId _bossId;

        [SerializeField]
        private float _multiFactor;

        [SerializeField]
        private int _stageId;

        [SerializeField]
        private int _lifeTime;

        [SerializeField]
        private HeroAttribute _attribute;

        [SerializeField]
        private Dictionary<int, int> _rewardItems;

        [SerializeField]
        private List<RewardAndGiftStruct> rewardListItem;

        [SerializeField]
        private BossType _bossType;

        [SerializeField]
        private string _name;

        [SerializeField]
        private int _star;

        [SerializeField]
        private int _level;

        public BossModel()
        {
            _rewardItems = new Dictionary<int, int>();
            rewardListItem = new List<RewardAndGiftStruct>();
        }

        public Dictionary<int, int> RewardItems
        {
            get { return _rewardItems; }
            set { _rewardItems = value; }
        }

        public List<RewardAndGiftStruct> RewardListItem
        {
            get { return rewardListItem; }
            set { rewardListItem = value; }
        }

        public BossType BossType
        {
            get { return _bossType; }
            set { _bossType = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Star
        {
            get { return _star; }
            set { _star = value; }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public HeroAttribute Attribute
        {
            get { return _attribute; }
            set { _attribute = value; }
        }

        public BossId BossId
        {
            get { return _bossId; }
            set { _bossId = value; }
        }

        public float MultiFactor
        {
            get { return _multiFactor; }
            set { _multiFactor = value; }
        }

        public int StageId
        {
            get { return _stageId; }
            set { _stageId = value; }
        }

        public int LifeTime
        {
            get { return _lifeTime; }
            set { _lifeTime = value; }
        }

        /// <summary>
        /// Orders by Star ascending, so List.Sort puts the lowest-star boss first. A null other
        /// throws.
        /// </summary>
        public int CompareTo(BossModel other)
        {
            return _star.CompareTo(other.Star);
        }
    }
}
