/*
 * Stats manager for this hero. It forwards every life steal to the vampiric aura. While the reborn
 * charge is set, running out of health starts the reincarnation skill instead of dying. The first
 * use clears the charge, and WraithReincaration.RefreshCooldown sets it again.
 */
using UnityEngine;

namespace Gameplay
{
    public class WraithKingStatsManager : HeroStatsManager
    {
        [Space(10)]
        [Header("Reborn")]
        [SerializeField]
        WraithVampiricAura wraithVampiricAura;
        [SerializeField]
        WraithReincaration wraithReincaration;

        [SerializeField] bool isRebornAble = true;
        public bool IsRebornAble { get => isRebornAble; set => isRebornAble = value; }

        public override void StealLifeOnCausedDamage(float causeDamage)
        {
            base.StealLifeOnCausedDamage(causeDamage);
            wraithVampiricAura.LifeSteal(causeDamage);
        }

        protected override void OnRunOutOfHeal()
        {
            // While the charge is set, the base death path is skipped entirely and the reborn
            // skill runs instead.
            if (isRebornAble)
            {
                wraithReincaration.RebornOnRunOutOfHealth();
                isRebornAble = false;
            }
            else if (controller.currentState != controller.dieState)
            {
                // Reached only when the controller is not already in its die state, so a second
                // health-out event does not run death twice.
                base.OnRunOutOfHeal();
                currentStats.Health = 0;
                controller.Die();
            }
        }

        public void RefillHealthBar()
        {
            // Restores health to originStats.Health. The reborn skill calls this when its cast
            // finishes.
            ChangeStatsByAffecter(ECharacterStat.Health, originStats.Health, ValueType.Definition);
        }
    }
}
