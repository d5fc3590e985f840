/*
 * Passive that reads level-scaled magic-resist and health bonuses and adds both to the hero's
 * origin stats when the damage struct is set up.
 */
using UnityEngine;

namespace Gameplay
{
    // skill3 PudgeFleshHeap
    public class PudgeFleshHeap : HeroSkill
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        SingleValueConfig magicResistData;

        [SerializeField]
        SingleValueConfig healthData;

        [SerializeField]
        float magicResistBonus;

        [SerializeField]
        float healthBonus;
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            this.magicResistBonus = this.magicResistData.GetIndexValue(level);
            this.healthBonus = this.healthData.GetIndexValue(level);
        }

        protected override void InitStructDamages()
        {
            // Uses the values stored by GetSkillStatsOnLevel, so that method must run first for
            // the level's bonuses to apply; otherwise the serialized values are used.
            this.statManager.ChangeOriginStats(ECharacterStat.MagicResist, magicResistBonus);
            this.statManager.ChangeOriginStats(ECharacterStat.Health, healthBonus);
        }
    }
}
