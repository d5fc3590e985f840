/*
 * Extends health loss so each damage that reaches MinusHealth also gives Counter Helix a chance to
 * trigger.
 */
using UnityEngine;

namespace Gameplay
{
    public class AxeStatsManager : HeroStatsManager
    {
        [Space(10f), SerializeField] private AxeCounterHelix axeCounterHelix;

        protected override void MinusHealth(float realReceivedDamage)
        {
            base.MinusHealth(realReceivedDamage);
            axeCounterHelix.OnAxeTakeDamage();
        }
    }
}
