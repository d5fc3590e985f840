/*
 * Serializable creep description that serves as both catalog template and working copy. It holds
 * spawn count, cooldown, energy cost, unlock price, stat growth and base attributes, plus current
 * level, star level and unlock flag. Callers copy a template with GetClone, change level or unlock
 * on the copy, and reduce it with GetData to a CreepData snapshot for saving.
 */
using Common.Utilities;
using GameEvent.Events;
using Hero.Models;
using UnityEngine;

namespace CreepSystem.Models
{
    /// <summary>
    /// Ordered by star level, then by name, so a sorted list runs from fewest to most stars.
    /// </summary>
    [System.Serializable]
    public class BaseCreepModel: SaveableClass, System.IComparable<BaseCreepModel>
    {
        [SerializeField]
        private CreepId _creepId;
        [SerializeField]
        private int _creepLevel;
        [SerializeField]
        private int _starLevel;
        [SerializeField]
        private float colddownTime;
        [SerializeField]
        private int numberCreepPerWave;
        [SerializeField]
        private string creepName;
        [SerializeField]
        private int energyCost;
        [SerializeField]
        private int unlockValue;
        [SerializeField]
        private PlayerResourceType unlockType;
        [SerializeField]
        private string description;
        [SerializeField]
        private bool isUnlock;
        [SerializeField]
        private HeroType type;
        /// <summary>
        /// Per-step growth; stat code multiplies it by level times star level.
        /// </summary>
        [SerializeField]
        private BaseAttribute gainAttribute;
        /// <summary>
        /// Base attributes before level growth.
        /// </summary>
        [SerializeField]
        private HeroAttribute creepAttribute;
        

        /// <summary>
        /// Starts with fresh attribute objects and Strength type, so a new model has no null
        /// attributes.
        /// </summary>
        public BaseCreepModel()
        {
            gainAttribute = new BaseAttribute();
            creepAttribute = new HeroAttribute();
            type = HeroType.Strength;
        }

        public HeroType Type
        {
            get { return type;}
            set { type = value;}
        }

        public BaseAttribute GainAttribute
        {
            get { return gainAttribute; }
            set { gainAttribute = value; }
        }

        public HeroAttribute CreepAttribute
        {
            get { return creepAttribute; }
            set { creepAttribute = value; }
        }

        public int UnlockValue
        {
            get { return unlockValue; }
            set { unlockValue = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public CreepId CreepId
        {
            get { return _creepId; }
            set { _creepId = value; }
        }

        public int CreepLevel
        {
            get { return _creepLevel; }
            set { _creepLevel = value; }
        }


        public int StarLevel
        {
            get { return _starLevel; }
            set { _starLevel = value; }
        }

        public string CreepName
        {
            get { return creepName; }
            set { creepName = value; }
        }

        public float ColddownTime
        {
            get { return colddownTime; }
            set { colddownTime = value; }
        }

        public int NumberCreepPerWave
        {
            get { return numberCreepPerWave; }
            set { numberCreepPerWave = value; }
        }

        public int EnergyCost
        {
            get { return energyCost; }
            set { energyCost = value; }
        }

        public bool IsUnlock
        {
            get { return isUnlock; }
            set { isUnlock = value; }
        }
        public PlayerResourceType UnlockType
        {
            get { return unlockType; }
            set { unlockType = value; }
        }

        /// <summary>
        /// Shallow copy: value fields such as level and unlock are independent, but the clone
        /// shares GainAttribute, CreepAttribute and the other reference fields with its source.
        /// </summary>
        public BaseCreepModel GetClone()
        {
            return MemberwiseClone() as BaseCreepModel;
        }

        /// <summary>
        /// Level times star times the configured factor: level 3, 2 stars and a factor of 50 give
        /// 300.
        /// </summary>
        public int GetGoldLevelUp()
        {
            return CreepLevel * StarLevel * Singleton<GameConfigs.GameConfigManager>.Instance.GetValue().CREEP_GOLD_LEVELUP_FACTOR;
        }

        
        /// <summary>
        /// Keeps only id, level and unlock flag; every other field comes from the catalog when
        /// reloaded.
        /// </summary>
        public CreepData GetData()
        {
            return new CreepData(_creepId, _creepLevel, isUnlock);
        }

        /// <summary>
        /// Fewer stars sort first; equal stars fall back to an ordinal, case-sensitive name
        /// comparison.
        /// </summary>
        public int CompareTo(BaseCreepModel other)
        {
            if (other.StarLevel == _starLevel)
            {
                return string.Compare(creepName, other.creepName, System.StringComparison.Ordinal);
            }
            return _starLevel.CompareTo(other._starLevel);
            
        }
    }
}
