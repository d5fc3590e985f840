/*
 * A normal attack that rolls activeChance once per cast. On success, every target hit during that
 * cast also gets breakArmorDebuff on top of the base attack effect.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Normal Attack with break armor passive.
    /// </summary>
    public class CreepRedKnightNormalAttack : CreepNormalAttack
    {
        private bool isActivePassive;

        [SerializeField]
        protected SStatEffect breakArmorDebuff = default;

        [SerializeField]
        private float activeChance = 0.5f;

        #region OVERRIDE
        public override void OnTriggerSkill()
        {
            if (!isReady)
                return;

            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();

            // The roll is stored per cast, so all targets of one swing share the same result. The
            // default is a 50% chance.
            isActivePassive = CommonStaticFields.IsGetRandom01Result(activeChance);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            base.AffectOnTarget(affectReceiver);

            if (isActivePassive)
            {
                affectReceiver.GetDebuffs(breakArmorDebuff);
            }
        } 
        #endregion OVERRIDE

    }
}
