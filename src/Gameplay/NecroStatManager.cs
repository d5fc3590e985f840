/*
 * Necro stat manager that scales magic damage taken by an adjustable factor after magic resist is
 * applied, with a floor of 1.
 */
using UnityEngine;

namespace Gameplay
{
    //NecroStatmanager
    public class NecroStatManager : HeroStatsManager
    {
        [SerializeField]
        protected float magicDamagedFactor = 1;
        protected override float MagicDamageTaken(float magicDamage)
        {
            float magicDamageTaken = magicDamage * (1 - currentStats.MagicResist);
            magicDamageTaken *= magicDamagedFactor;
            // Example: 100 magic damage, 0.2 resist and a factor of 1.25 give 100, and any result
            // at or below 1 returns 1.
            return magicDamageTaken > 1 ? magicDamageTaken : 1;
        }
        public void SetTakenMagicDamageFactor(float factor)
        {
            this.magicDamagedFactor = factor;
        }
    }
}
