/*
 * Passive that adds level-based physical damage and attack speed bonuses to its owner's origin
 * stats once, in Start. GetSkillStatsOnLevel must run first for the bonuses to be nonzero.
 */
using UnityEngine;

namespace Gameplay
{
    public class LycanFeralImpulse : HeroSkill
    {
        [SerializeField] private SingleValueConfig physicDamageBonusData;
        [SerializeField] private SingleValueConfig atkSpeedBonusData;

        private float physicDamageBonus;
        private float atkSpeedBonus;

        /// <summary>
        /// Exposed so LycanSummonWolves can add the same bonuses to its wolves' origin stats.
        /// </summary>
        public float PhysicDamageBonus
        {
            get
            {
                return physicDamageBonus;
            }
        }

        public float AtkSpeedBonus
        {
            get
            {
                return atkSpeedBonus;
            }
        }

        protected override void Start()
        {
            base.Start();
            statManager.ChangeOriginStats(ECharacterStat.PhysicDamages, physicDamageBonus);
            statManager.ChangeOriginStats(ECharacterStat.AttackSpeed, atkSpeedBonus);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            // Values are read at skillLevel rather than the level argument, so they follow
            // whatever the base call left in skillLevel.
            physicDamageBonus = physicDamageBonusData.GetIndexValue(skillLevel);
            atkSpeedBonus = atkSpeedBonusData.GetIndexValue(skillLevel);
        }
    }
}
