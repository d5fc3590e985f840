/*
 * Melee normal attack that adds fixed critical rate and critical damage bonuses to the damage
 * struct built by the stat manager. SetBonusStat stores the new bonuses and rebuilds the struct at
 * once, so the change applies before the next stat update.
 */
using UnityEngine;

namespace Gameplay
{
    public class WraithNormalAttack : NormalMeleeAttack
    {
        [SerializeField]
        private float critRateBonus;

        [SerializeField]
        private float critDamageBonus;

        public void SetBonusStat(float critRate, float critDamage)
        {
            critRateBonus = critRate;
            critDamageBonus = critDamage;

            HandleOnStatsChanged(ECharacterStat.CritRate);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                // Only the damage and critical stat types rebuild the struct; other stat changes
                // leave it as it is.
                case ECharacterStat.PhysicDamages:
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    // The value is zeroed before the stat manager refills the struct from current
                    // stats; the bonuses are then added on top.
                    skillDamages.value = 0;
                    skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    skillDamages.critRate += critRateBonus;
                    skillDamages.critDamage += critDamageBonus;
                    break;
            }
        }
    }
}
