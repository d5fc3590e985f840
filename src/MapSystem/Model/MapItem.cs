/*
 * Serializable data for one map: its background, enemy heroes, creeps with per-slot levels, items,
 * skills, a multiply factor, a boss flag and several reward lists. HeroDataInMap holds one hero's
 * id, level, star, item ids and skill levels. Every field is private and serialized, and each is
 * reached through a plain get/set property with no checks. A setter replaces the whole list or
 * array it is given, and a getter returns the stored reference itself. A newly constructed MapItem
 * has no null collection fields.
 */
using CreepSystem.Models;
using Hero.Data;
using MapSystem.LogicManager;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MapSystem.Model
{
    /// <summary>
    /// Hero Data stored using to store heroes data to database
    /// </summary>
    [Serializable]
    public class HeroDataInMap
    {
        /// <summary>
        /// hero Id, use this to look up the index in database list
        /// </summary>
        [SerializeField]
        private HeroId id;

        /// <summary>
        /// Hero Level for pool match
        /// </summary>
        [SerializeField]
        private int heroLevel;

        /// <summary> 
        /// Hero Star for pool match 
        /// </summary>
        [SerializeField]
        private int heroStar;

        /// <summary>
        /// Item ids and skill levels are stored as raw int lists. This class puts no limit on their
        /// length or their values.
        /// </summary>
        [SerializeField]
        private List<int> heroItem;

        [SerializeField]
        private List<int> heroSkillLevel;


        /// <summary>
        /// These properties store and return list references directly, so a caller that edits
        /// HeroItem or HeroSkillLevel changes the data held in this object.
        /// </summary>
        public HeroId Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public int HeroLevel
        {
            get
            {
                return heroLevel;
            }

            set
            {
                heroLevel = value;
            }
        }

        public int HeroStar
        {
            get
            {
                return heroStar;
            }

            set
            {
                heroStar = value;
            }
        }

        public List<int> HeroItem
        {
            get
            {
                return heroItem;
            }

            set
            {
                heroItem = value;
            }
        }

        public List<int> HeroSkillLevel
        {
            get
            {
                return heroSkillLevel;
            }

            set
            {
                heroSkillLevel = value;
            }
        }
    }

    [Serializable]
    public class MapItem
    {
        [SerializeField]
        private int _mapId;

        [SerializeField]
        private Sprite _mapBackGround;

        [SerializeField]
        private HeroId _heroEnemy;

        /// <summary>
        /// Each entry in _heroList carries its own level, star, items and skills, separate from the
        /// single-hero fields below.
        /// </summary>
        [SerializeField]
        private List<HeroDataInMap> _heroList;

        [SerializeField]
        private int _heroLevel;

        [SerializeField]
        private int _heroStar;

        /// <summary>
        /// The constructor creates this array with six zero slots. A caller can assign an array of
        /// any length through Items.
        /// </summary>
        [SerializeField]
        private int[] _items;

        [SerializeField]
        private List<int> _skills;

        /// <summary>
        /// The constructor only reserves capacity 4 for this list, so it starts empty. _creepLevel,
        /// by contrast, starts with four zero entries. Code that pairs creeps with levels by index
        /// can therefore meet lists of different lengths.
        /// </summary>
        [SerializeField]
        private List<CreepId> _listCreep;

        [SerializeField]
        private int[] _creepLevel;

        /// <summary>
        /// _listItemReward and _itemRate are two separate lists. Nothing in this class keeps their
        /// lengths equal.
        /// </summary>
        [SerializeField]
        private List<int> _listItemReward;

        [SerializeField]
        private List<int> _itemRate;

        /// <summary>
        /// Each of the three reward tables is a new RandomRewardItemList. That class has no
        /// constructor, so each starts with a null ItemList and a Rate of 0.
        /// </summary>
        [SerializeField]
        private RandomRewardItemList listReward1;

        [SerializeField]
        private RandomRewardItemList listReward2;

        [SerializeField]
        private RandomRewardItemList listReward3;

        /// <summary>
        /// itemStarReward and itemValueStarReward are separate lists, and nothing here ties their
        /// lengths together.
        /// </summary>
        [SerializeField]
        private List<int> itemStarReward;

        [SerializeField]
        private List<int> itemValueStarReward;

        [SerializeField]
        private bool _isBossStage;

        /// <summary>
        /// A new instance starts at 1. Serialized data can then overwrite this value.
        /// </summary>
        [SerializeField]
        private float _multiplyFactor = 1f;


        /// <summary>
        /// Gives every collection an empty or fixed-size default, so a MapItem built in code can be
        /// filled through its properties without null checks.
        /// </summary>
        public MapItem()
        {
            _listCreep = new List<CreepId>(4);
            _heroList = new List<HeroDataInMap>();
            _listItemReward = new List<int>();
            _itemRate = new List<int>();
            _items = new int[6];
            _creepLevel = new int[4];
            _skills = new List<int>();

            itemStarReward = new List<int>();
            itemValueStarReward = new List<int>();
            listReward1 = new RandomRewardItemList();
            listReward2 = new RandomRewardItemList();
            listReward3 = new RandomRewardItemList();
        }

        public RandomRewardItemList ListReward1
        {
            get
            {
                return listReward1;
            }

            set
            {
                listReward1 = value;
            }
        }

        public RandomRewardItemList ListReward2
        {
            get
            {
                return listReward2;
            }

            set
            {
                listReward2 = value;
            }
        }

        public RandomRewardItemList ListReward3
        {
            get
            {
                return listReward3;
            }

            set
            {
                listReward3 = value;
            }
        }

        public List<HeroDataInMap> HeroList
        {
            get
            {
                return _heroList;
            }

            set
            {
                _heroList = value;
            }
        }

        public List<int> ItemRate
        {
            get
            {
                return _itemRate;
            }

            set
            {
                _itemRate = value;
            }
        }

        public bool IsBossStage
        {
            get
            {
                return _isBossStage;
            }

            set
            {
                _isBossStage = value;
            }
        }

        #region FIELDS TO GEN EDITOR

        /// <summary>
        /// These compact properties behave like the longer ones above: they read and write the
        /// backing field directly.
        /// </summary>
        public int MapId { get => _mapId; set => _mapId = value; }
        public List<CreepId> ListCreep { get => _listCreep; set => _listCreep = value; }
        public Sprite MapBackGround { get => _mapBackGround; set => _mapBackGround = value; }
        public List<int> ListItemReward { get => _listItemReward; set => _listItemReward = value; }
        public float MultiplyFactor { get => _multiplyFactor; set => _multiplyFactor = value; }

        public HeroId HeroEnemy
        {
            get
            {
                return _heroEnemy;
            }

            set
            {
                _heroEnemy = value;
            }
        }

        public int HeroLevel
        {
            get
            {
                return _heroLevel;
            }

            set
            {
                _heroLevel = value;
            }
        }

        public int HeroStar
        {
            get
            {
                return _heroStar;
            }

            set
            {
                _heroStar = value;
            }
        }

        public int[] Items
        {
            get
            {
                return _items;
            }

            set
            {
                _items = value;
            }
        }

        public int[] CreepLevel
        {
            get
            {
                return _creepLevel;
            }

            set
            {
                _creepLevel = value;
            }
        }

        public List<int> Skills
        {
            get
            {
                return _skills;
            }

            set
            {
                _skills = value;
            }
        }

        public List<int> ItemStarReward
        {
            get
            {
                return itemStarReward;
            }

            set
            {
                itemStarReward = value;
            }
        }

        public List<int> ItemValueStarReward
        {
            get
            {
                return itemValueStarReward;
            }

            set
            {
                itemValueStarReward = value;
            }
        }
        #endregion
    }
}
