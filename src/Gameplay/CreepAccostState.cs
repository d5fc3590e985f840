/*
 * The state in which a creep walks toward targetToAccost until the target is within the skill
 * manager's attack range, then casts the next selected skill or falls back to idle. Update rereads
 * the attack range every frame. Accost picks a stop point, faces the sprite, and sets
 * controller.DirectionSpeed to plus or minus one, leaving the actual movement to the controller.
 * Range is measured on the x axis only. A null target, or no targetable opponents after a list
 * change, sends the creep to idle. Crowd control, death and end-of-battle events are passed on to
 * the controller.
 */
using UnityEngine;
using Spine.Unity;

namespace Gameplay
{
    /// <summary>
    /// In this state, the character will move forward to the target.
    /// </summary>
    public class CreepAccostState : ICreepState
    {
        private CreepController controller;
        private CreepSkillManager creepSkillManager;

        /// <summary>
        /// This is set here and by CreepIdleState before it switches into this state. Null means
        /// there is nothing to chase.
        /// </summary>
        public Transform targetToAccost;

        // The creep component.
        private Transform trans;

        private SkeletonAnimation animSpine;

        /// <summary>
        /// Copied from creepSkillManager.AttackRange on each Update and each IsTargetInAttackRange
        /// call, so range changes take effect at once.
        /// </summary>
        private float attackRange;

        public CreepAccostState(CreepComponents components)
        {
            controller = components.CreepController;
            creepSkillManager = components.CreepSkillManager;

            trans = components.Trans;
            animSpine = components.SkeletonAnimation;
        }

        #region BASIC_STATES
        /// <summary>
        /// Requests to enter the accost, casting, die or none state do nothing while in this state.
        /// Of the transitions, ToIdleState is the only one that acts.
        /// </summary>
        public void ToAccostState()
        {
        }

        public void ToCastingState()
        {
        }

        /// <summary>
        /// Free and do nothing to waiting the spawning of new opponents.
        /// </summary>
        public void ToIdleState()
        {
            controller.ToIdleState();
            controller.StopMoving();

            animSpine.state.SetAnimation(0, CommonStaticFields.ANIMATION_IDLE, true);
        }

        public void ToDieState()
        {
        }

        public void ToNoneState()
        {
        }

        #endregion BASIC_STATES

        /// <summary>
        /// Moves to the target, or casts the next skill when the target is in range.
        /// </summary>
        public void Update()
        {
            attackRange = creepSkillManager.AttackRange;

            // The check is horizontal only, so a target at the right x but a different height
            // counts as in range.
            if (!IsTargetInAttackRange())
            {
                Accost();
            }
            else
            {
                //Check if the skill can be casted
                var skill = creepSkillManager.TheNextCastingSkill;

                // Tests whether a next skill has been selected.
                if (skill)
                {
                    creepSkillManager.CastSelectedSkill();
                }
                else
                {
                    //Reset animation to idle
                    animSpine.state.SetAnimation(0, CommonStaticFields.ANIMATION_IDLE, true);

                    // With no skill ready the creep idles. CreepIdleState.OnSomeSkillRefreshed
                    // brings it back here when a skill refreshes.
                    controller.ToIdleState();
                    controller.StopMoving();
                }
            }
        }

        public float HorizontalRangeToTarget()
        {
            // With no target, this returns a large distance so the range checks report the target
            // as out of range.
            if (targetToAccost == null)
                return 1000;

            return Mathf.Abs(trans.position.x - targetToAccost.position.x);
        }

        public float VerticalRangeToTarget()
        {
            return Mathf.Abs(trans.position.y - targetToAccost.position.y);
        }

        /// <summary>
        /// Update method, goto target
        /// </summary>
        private void Accost()
        {
            if (targetToAccost == null)
            {
                ToIdleState();
                return;
            }

            Vector3 myPosition = trans.position;

            //Position that will accost.
            Vector3 targetPosition = targetToAccost.position;

            // The creep aims for the point attackRange away from the target, on its own side and
            // at its own height. For example, with the creep at x 10, the target at 2 and a range
            // of 3, the sign is +1, so it heads for x 5.
            if (HorizontalRangeToTarget() > attackRange)
            {
                //Adjust target position by attack range
                float xShift = targetPosition.x + Mathf.Sign(myPosition.x - targetPosition.x) * attackRange;

                targetPosition = new Vector3(xShift, myPosition.y, 0);
            }

            Vector3 localScale = trans.localScale;
            // A positive x scale faces right and a negative one faces left. Only the sign changes,
            // so the size is kept.
            if (myPosition.x < targetPosition.x)
            {
                trans.localScale = new Vector3(Mathf.Abs(localScale.x), localScale.y, 1);
            }
            else
            {
                trans.localScale = new Vector3(-Mathf.Abs(localScale.x), localScale.y, 1);
            }

            // For the example above, Sign(5 − 10) = −1, so the controller moves the creep left.
            controller.DirectionSpeed = Mathf.Sign(targetPosition.x - myPosition.x);
        }

        public bool IsTargetInAttackRange()
        {
            attackRange = creepSkillManager.AttackRange;

            if (HorizontalRangeToTarget() > attackRange)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get a hard CC - Stun, Freeze, Charm
        /// </summary>
        /// <param name="effectType"></param>
        public void GetHardCC(EffectType effectType = EffectType.Stun)
        {
            // Each supported effect maps to its own controller call. Any other effect type is
            // ignored.
            switch (effectType)
            {
                case EffectType.Stun:
                    controller.GetStunned();
                    break;
                case EffectType.Freeze:
                    controller.GetFreeze();
                    break;
                case EffectType.Charm:
                    controller.GetCharm();
                    break;
                default:
                    break;
            }
        }

        public void GetSilent(bool activate)
        {
            // The flag is passed straight to SelectSkillToCast, the same parameter CreepIdleState
            // fills with statsManager.IsSkillLocked.
            creepSkillManager.SelectSkillToCast(activate);
        }

        public void Die()
        {
            controller.ToDieState();
            controller.StopMoving();

            animSpine.state.SetAnimation(0, CommonStaticFields.ANIMATION_DIE, false);
        }

        public void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {

        }

        public void OnSomeSkillRefreshed()
        {

        }

        public void OnEnemyChanged()
        {
            // When the enemy list changes, the new target is the enemy nearest to this creep's x.
            // OnAllyChanged does the same with AllyManager.
            if (controller.GetTargetableOpponentCount() > 0)
            {
                targetToAccost = EnemyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
            }
            else
            {
                ToIdleState();
            }
        }

        public void OnAllyChanged()
        {
            if (controller.GetTargetableOpponentCount() > 0)
            {
                targetToAccost = AllyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
            }
            else
            {
                ToIdleState();
            }
        }
        
        public void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            // Movement stops before any event is handled, including Start.
            controller.StopMoving();

            switch (receivedEvent)
            {
                case EGameplayEvents.Start:

                    break;

                // On an ally win, ally creeps enter victory and enemy creeps die. AllyLose below
                // applies the reverse.
                case EGameplayEvents.AllyWin:

                    if (controller.isAlly)
                    {
                        controller.ToVictoryState();
                    }
                    else
                    {
                        controller.Die();
                    }

                    break;

                case EGameplayEvents.AllyLose:

                    if (!controller.isAlly)
                    {
                        controller.ToVictoryState();
                    }
                    else
                    {
                        controller.Die();
                    }

                    break;

                default:
                    break;
            }
        }
    }
}
