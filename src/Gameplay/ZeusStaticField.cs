/*
 * Magic resist debuff shared by the other Zeus skills. They call its AffectOnTarget to apply the
 * debuff, so its value and duration follow this skill's own level config.
 */
using UnityEngine;

namespace Gameplay
{
    public class ZeusStaticField : HeroSkill
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField] PairValueConfig magicResistDebuffsData;
        [SerializeField]
        SStatEffect magicResistDebuffs = new SStatEffect();

        bool isEffectAvailable = true;

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // Both value and duration come from the same level entry.
            magicResistDebuffs.value = magicResistDebuffsData.GetValueAndDurationStats(level).value;
            magicResistDebuffs.duration = magicResistDebuffsData.GetValueAndDurationStats(level).duration;
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDebuffs(magicResistDebuffs);
        }
    }
}
