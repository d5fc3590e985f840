/*
 * Stat manager that cuts both physical and magic damage taken by the damageTakenResist fraction,
 * with a floor of 1.
 */
using UnityEngine;

namespace Gameplay
{
    public class ValentineStatManager : HeroStatsManager
    {
        [SerializeField]
        private float damageTakenResist;

        public void SetDamageTakenResist(float resist)
        {
            damageTakenResist = resist; 
        }


        protected override float PhysicDamageTaken(float physicDamage)
        {

            float finalDamage = physicDamage * currentStats.PhysicMultiplier;
            // The fraction is cut after the multiplier; e.g. 200 damage with a resist of 0.25
            // leaves 150, and any result of 1 or less returns 1.
            finalDamage = finalDamage - finalDamage * damageTakenResist;
            return (finalDamage > 1.0f ? finalDamage : 1);
        }

        protected override float MagicDamageTaken(float magicDamage)
        {

            // Magic resist is taken off as a fraction before the extra cut; e.g. 100 damage with
            // 0.2 resist and 0.25 damage resist gives 60.
            float finalDamage = magicDamage * (1 - currentStats.MagicResist);
            finalDamage = finalDamage - finalDamage * damageTakenResist;
            return (finalDamage > 1.0f ? finalDamage : 1);
        }
    }
}
