/*
 * A passive skill that adds per-level armor and health regen to the hero's base stats.
 */
using UnityEngine;

namespace Gameplay
{
    public class DKDragonBlood : HeroSkill
    {
        [Space(20f), SerializeField] private SingleValueConfig armorData;
        [SerializeField] private SingleValueConfig regenData;

        [SerializeField] private float armorBonus;
        [SerializeField] private float healthRegenBonus;

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            armorBonus = armorData.GetIndexValue(level);
            healthRegenBonus = regenData.GetIndexValue(level);
        }

        protected override void InitStructDamages()
        {
            // This uses the bonuses stored by GetSkillStatsOnLevel, so those must be read before
            // this runs.
            statManager.ChangeOriginStats(ECharacterStat.Armor, armorBonus);
            statManager.ChangeOriginStats(ECharacterStat.HealthRegen, healthRegenBonus);
        }
    }
}
