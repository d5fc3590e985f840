/*
 * Boss stats that shrink physical and magic damage by an extra resist fraction, never below 1.
 */
using UnityEngine;

namespace Gameplay
{
    public class ValentineBossStatManager : BossStatsManager
    {
        [SerializeField]
        private float   damageTakenResist;

        public void SetDamageTakenResist(float resist)
        {
            damageTakenResist = resist;
        }
        protected override float PhysicDamageTaken(float physicDamage)
        {
            float damage = physicDamage * currentStats.PhysicMultiplier;
            damage -= damage * damageTakenResist;
            // Physic damage 100 with multiplier 0.5 and resist 0.2 gives 50 - 10 = 40; anything at
            // or below 1 becomes 1.
            return damage > 1 ? damage : 1;
        }
        protected override float MagicDamageTaken(float magicDamage)
        {
            float damage = magicDamage * (1 - currentStats.MagicResist);
            damage -= damage * damageTakenResist;
            return damage > 1 ? damage : 1;
        }
    }
}
