using System;
using System.Collections.Generic;
using Hero.Data;
using UnityEngine;

namespace Models.Hero
{
    [Serializable]
    public class HeroDataSerializable
    {
        public const int SKILL_COUNT = 4;

        [SerializeField] protected HeroId _heroId;
        [SerializeField] protected int _heroExp;
        [SerializeField] protected int _heroStar = 1;
        [SerializeField] protected int _heroLevel = 1;
        [SerializeField] protected List<int> _skillLevel = new List<int>();

        public HeroDataSerializable() { }

        public HeroDataSerializable(HeroId heroId, int heroExp, int heroStar, int heroLevel, List<int> skillLevel)
        {
            _heroId = heroId;
            _heroExp = heroExp;
            _heroStar = heroStar;
            _heroLevel = heroLevel;
            _skillLevel = skillLevel;
            StandaloneSkillLevel();
        }

        public HeroId HeroId { get => _heroId; set => _heroId = value; }
        public int HeroExp { get => _heroExp; set => _heroExp = value; }
        public int HeroStar { get => _heroStar; set => _heroStar = value; }
        public int HeroLevel { get => _heroLevel; set => _heroLevel = value; }
        public List<int> SkillLevel
        {
            get => _skillLevel;
            set
            {
                _skillLevel = value;
                StandaloneSkillLevel();
            }
        }

        // Gives this hero its own list of one level per skill (missing ones at level 1), so it
        // shares no list with a template or a saved copy; setting SkillLevel does the same.
        public void StandaloneSkillLevel()
        {
            var levels = _skillLevel == null ? new List<int>() : new List<int>(_skillLevel);
            while (levels.Count < SKILL_COUNT) levels.Add(1);
            _skillLevel = levels;
        }
    }
}
