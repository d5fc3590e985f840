/*
 * Per-hero store of skill data, with slots 0 to 2 for the active skills and slot 3 for the passive
 * one. Both lookups switch on the slot index and read the matching serialized block.
 */
using System.Collections.Generic;
using Hero.Data;
using UnityEngine;

namespace Gameplay
{
    public class HeroSkillDatabase : MonoBehaviour
    {
        [SerializeField]
        private HeroId heroID = HeroId.Axe;
        [SerializeField]
        private ParticularHeroSkillData skill1Data = new  ParticularHeroSkillData();
        [SerializeField]
        private ParticularHeroSkillData skill2Data = new ParticularHeroSkillData();
        [SerializeField]
        private ParticularHeroSkillData skill3Data = new ParticularHeroSkillData();
        [SerializeField]
        private ParticularHeroSkillData passiveSkillData = new ParticularHeroSkillData();

        public HeroId HeroID
        {
            get { return heroID; }
        }

        public bool IsPassive(int skillId)
        {
            switch (skillId)
            {
                case 0:
                    return skill1Data.IsPassive;
                case 1:
                    return skill2Data.IsPassive;
                case 2:
                    return skill3Data.IsPassive;
                case 3:
                    return passiveSkillData.IsPassive;
            }
            // Any index outside 0 to 3 counts as not passive.
            return false;
        }

        public List<VisualSkillDataConfig> GetSkillData(int skillID, int level)
        {
            switch (skillID)
            {
                case 0:
                    // The level is passed through as is; each data block decides what a level
                    // returns.
                    return skill1Data.GetSkillData(level);
                case 1:
                    return skill2Data.GetSkillData(level);
                case 2:
                    return skill3Data.GetSkillData(level);
                case 3:
                    return passiveSkillData.GetSkillData(level);
            }
            // Unknown indices get a fresh empty list rather than null, so callers can iterate
            // without a check.
            return new List<VisualSkillDataConfig>();
        }

    }
}
