/*
 * A creep that stays in place. It turns movement, targeting, state changes, crowd-control and
 * displacement effects into empty overrides, so these inherited calls do nothing. Only spawning
 * and casting act: spawning resets the skeleton tint to opaque white and enables MecanimBox, and
 * casting enters the casting state with the given skill and stops movement.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

namespace Gameplay
{
    public class IdleObjectController : CreepController
    {
        /// <summary>
        /// Empty, replacing the base per-frame behaviour.
        /// </summary>
        protected override void Update()
        {
        }

        public override void FindAllyToAttack()
        {
        }

        public override void FindEnemyToAttack()
        {
        }

        protected override void DoStuffOnSpawned()
        {
            // Opaque white is the neutral tint, so this clears any colour left on the skeleton.
            creepComponents.SkeletonAnimation.skeleton.SetColor(new Color32(255, 255, 255, 255));
            creepComponents.MecanimBox.enabled = true;
        }

        protected override void OnEnemyChangeCallback()
        {
        }

        protected override void OnAllyChangeCallback()
        {
        }

        public override void OnDoneCastSomeSkill()
        {
        }


        public override void ToAccostState()
        {
        }

        public override void ToStunState()
        {
        }

        public override void ToVictoryState()
        {
        }


        /// <summary>
        /// Sets the casting state and the current skill before stopping, and does no other state
        /// work.
        /// </summary>
        public override void ToCastingState(CreepSkill creepSkill)
        {
            currentState = castingState;
            creepSkillManager.CurrentCastingSkill = creepSkill;
            StopMoving();
        }

        public override void ToIdleState(float idleTime = 0)
        {
        }

        /// <summary>
        /// The push, pull and knock coroutines end at once, so starting them has no effect on this
        /// object.
        /// </summary>
        public override IEnumerator GetPullEffect(SPullEffect pull)
        {
            yield break;
        }

        public override IEnumerator GetPushEffect(SPushEffect pushStruct)
        {
            yield break;
        }

        public override IEnumerator GetKnockEffect(SKnockEffect knockStruct)
        {
            yield break;
        }

        /// <summary>
        /// Hard CC, silence, stun and freeze calls and their reversals are ignored, so this object
        /// keeps its state.
        /// </summary>
        public override void GetHardCC(EffectType effectType = EffectType.Stun)
        {
        }

        public override void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {
        }

        public override void GetSilent(bool effectActivation)
        {
        }


        public override void GetStunned()
        {
        }

        public override void GetUnstunned()
        {
        }

        public override void GetFreeze()
        {
        }

        public override void UnGetFreeze()
        {
        }
    }
}
