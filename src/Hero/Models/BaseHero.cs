/*
 * Describes one hero: the saved progress it inherits from HeroDataSerializable plus its type,
 * name, description, items, skills, start attributes and per-level gain, from which its stats are
 * derived. GetFinalAttribute adds the bonuses of equipped items to GetHeroBaseAttribute, which
 * rebuilds the stats for the current star and level from the start and gain attributes. The class
 * also produces copies, serializable and minimal save forms, and an ordering by star and then
 * name.
 */
using Common.Utilities;
using GameConfigs;
using Hero.Data;
using Inventory.Models;
using Models.Hero;
using Models.Inventory;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hero.Models
{
    [Serializable]
    public class BaseHero : HeroDataSerializable, IComparable<BaseHero>
    {
        [SerializeField] private bool isReady;
        [SerializeField] private HeroAttribute _heroStartAttribute;
        [SerializeField] private BaseAttribute _gainAttribute;
        [SerializeField] private HeroType _heroType;
        [SerializeField] private string _heroName;
        [SerializeField] private string _heroDes;
        [SerializeField] private List<BaseItem> _heroItems;
        [SerializeField] private List<BaseHeroSkill> _heroSkills;
        [SerializeField] private int _stageId;
		public bool IsReady
        {
            get { return isReady; }
        }
        /// <summary>
        /// Skill levels start as an empty list; the fields declared in this class are left unset.
        /// </summary>
        public BaseHero(HeroId heroId, int heroExp, int heroStar, int heroLevel) :
            base(heroId, heroExp, heroStar, heroLevel, new List<int>()) { }

        public BaseHero()
        {
            _heroStartAttribute = new HeroAttribute();
            _gainAttribute = new BaseAttribute();
            _heroItems = new List<BaseItem>();
            _skillLevel = new List<int>();
            HeroLevel = 1;
            HeroStar = 1;
            HeroExp = 0;
        }

        public string HeroDes
        {
            get => _heroDes;
            set => _heroDes = value;
        }

        public List<BaseHeroSkill> HeroSkills { get => _heroSkills; set => _heroSkills = value; }

        public BaseAttribute GainAttribute
        {
            get => _gainAttribute;
            set => _gainAttribute = value;
        }

        public int StageId { get => _stageId; set => _stageId = value; }

        public HeroAttribute HeroStartAttribute
        {
            get => _heroStartAttribute;
            set => _heroStartAttribute = value;
        }

        public HeroType HeroType { get => _heroType; set => _heroType = value; }
        public string HeroName { get => _heroName; set => _heroName = value; }
        public List<BaseItem> HeroItems { get => _heroItems; set => _heroItems = value; }

        /// <summary>
        /// Returns progress to star 1, level 1 and exp 0 with new empty item and skill-level lists;
        /// name, type, attributes and skills are kept.
        /// </summary>
        public void ResetData()
        {
            _heroItems = new List<BaseItem>();
            _skillLevel = new List<int>();
            HeroStar = 1;
            HeroLevel = 1;
            HeroExp = 0;
        }


        /// <summary>
        /// Starts from the start attribute carried through every lower star, adds gain * star *
        /// (level - 1), scales by multyplyFactor, lets HeroAttribute derive its other stats for the
        /// hero type, then adds star * MAGIC_RES_BONUS to magic resist. At level 1 the level term
        /// is zero.
        /// </summary>
        public HeroAttribute GetHeroBaseAttribute(float multyplyFactor = 1f)
        {
            HeroAttribute finalAttribute = new HeroAttribute();
            finalAttribute = GetAttributeOfPreStar(_heroStar, _heroStartAttribute.GetCopy());
            finalAttribute.HeroBaseAttribute += GetAttribute(_heroStar, _heroLevel - 1);
            finalAttribute.HeroBaseAttribute *= multyplyFactor;
            finalAttribute.CalculateAttribute(_heroType);
            finalAttribute.MagicResist += _heroStar * Singleton<GameConfigManager>.Instance.Config.MAGIC_RES_BONUS;
            return finalAttribute;
        }

        /// <summary>
        /// Applies each lower star recursively: base(s) = base(s-1) * 0.8 + gain * (s-1) * 23.2,
        /// with base(1) = statBase. For star 3 this gives start * 0.64 + gain * 64.96.
        /// </summary>
        public HeroAttribute GetAttributeOfPreStar(int star, HeroAttribute statBase)
        {
            HeroAttribute result = statBase;
            if (star == 1)
            {
                return result;
            }
            else
            {
                result.HeroBaseAttribute = GetAttributeOfPreStar(star - 1, result).HeroBaseAttribute * 0.8f;
                result.HeroBaseAttribute += GetAttribute(star - 1, 23.2f);
                return result;
            }
        }

        public BaseAttribute GetAttribute(int star, float levelFactor)
        {
            return _gainAttribute * star * levelFactor;
        }

        /// <summary>
        /// Base stats at factor 1, plus item bonuses, plus another copy of the start attribute
        /// added on top.
        /// </summary>
        public HeroAttribute GetFinalAttribute()
        {
            HeroAttribute result = new HeroAttribute();
            result = GetHeroBaseAttribute(1);
            result += GetAttributeItemBouns();
            result += _heroStartAttribute.GetCopy();
            return result;
        }

        public HeroAttribute GetAttributeItemBouns()
        {
            HeroAttribute result = new HeroAttribute();
            if (_heroItems != null)
            {
                for (int i = 0; i < _heroItems.Count; i++)
                {
                    // Every item must be a NormalItem; any other BaseItem type makes this cast
                    // throw InvalidCastException.
                    result += ((NormalItem)_heroItems[i]).Attributes;
                }

                result.CalculateAttribute(_heroType);
            }


            return result;
        }

        public HeroDataSerializable GetSerializable()
        {
            return new HeroDataSerializable(_heroId, _heroExp, _heroStar, HeroLevel, SkillLevel);
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: _heroItems, _heroSkills and the inherited
        /// skill-level list are shared with the source, so changing them through the copy changes
        /// the original too.
        /// </summary>
        public BaseHero GetCopy()
        {
            return (this.MemberwiseClone() as BaseHero);
        }

        /// <summary>
        /// Orders by star ascending; equal stars are ordered by name with an ordinal comparison.
        /// </summary>
        public int CompareTo(BaseHero other)
        {
            if (_heroStar == other._heroStar)
            {
                return string.Compare(_heroName, other._heroName, StringComparison.Ordinal);
            }

            return _heroStar.CompareTo(other._heroStar);

        }
        /// <summary>
        /// skillLevel refers to the hero's own list, not a copy.
        /// </summary>
        public MinimalHeroData GetMinimalData()
        {
            return new MinimalHeroData()
            {
                id = _heroId,
                star = _heroStar,
                level = _heroLevel,
                skillLevel = _skillLevel
            };
        }
    }
}
