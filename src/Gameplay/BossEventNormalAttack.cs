/*
 * Melee attack that, when damage finishes, switches off the first affecter and, only if damage
 * landed, heals through lifesteal, plays the hit sound and particles, and resets the tally.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// boss normal attack - boss attack like other HERO
    /// </summary>
    public class BossEventNormalAttack : NormalMeleeAttack
    {
        [SerializeField]
        private ParticleSystem      fxHit;
        public override void OnFinishCausingDamage()
        {
            DeactivateTheFirstAffecter();
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                MakeHitTargetSound();
                totalCausedDamage = 0;
                fxHit.Play();
            }
        }
    }
}
