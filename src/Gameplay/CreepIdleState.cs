/*
 * The state of a creep with nothing to do. It waits for outside notices: a refreshed skill, or a
 * change in the enemy or ally lists. Any of these moves it into the accost state if some opponent
 * is targetable. ToAccostState makes sure a skill is selected, starts the walk animation only when
 * the target is not already in range, and switches controller.currentState to the accost state it
 * shares with the controller. Hard crowd control, death and end-of-battle events are handled as in
 * the accost state.
 */
using UnityEngine;
using Spine;

namespace Gameplay
{
    public class CreepIdleState : ICreepState
    {
        private CreepController controller;
        private CreepSkillManager skillManager;
        private CreepStatsManager statsManager;

        private CreepAccostState accostState;

        private Transform trans;

        private Spine.Unity.SkeletonAnimation animSpine;

        private Spine.AnimationState animState;

        public CreepIdleState(CreepComponents components)
        {
            controller = components.CreepController;
            trans = components.transform;

            skillManager = components.CreepSkillManager;
            statsManager = components.CreepStatsManager;
            // This reference is read from the controller at construction, so the controller must
            // create its accost state before this one.
            accostState = controller.accostState;

            animSpine = components.SkeletonAnimation;
            animState = components.SkeletonAnimation.state;
        }

        #region STATES

        /// <summary>
        /// Change state to accoststate.
        /// </summary>

        public void ToAccostState()
        {
            // Selects a skill first, so the accost state has something to cast when it reaches the
            // target.
            if (!skillManager.TheNextCastingSkill)
            {
                controller.SelectSkillToCast();
            }

            // If the target is already in range, the walk animation is skipped. The accost Update
            // then casts straight away.
            if (!controller.accostState.IsTargetInAttackRange())
            {
                animState.SetAnimation(0, CommonStaticFields.ANIMATION_MOVE, true);
            }

            // The state is assigned directly instead of through controller.ToAccostState.
            controller.currentState = accostState;
        }

        public void ToCastingState()
        {
        }

        public void ToIdleState()
        {
        }

        public void ToDieState()
        {
        }

        public void ToNoneState()
        {
        }

        public void Update()
        {
        } 
        #endregion STATES

        public void GetHardCC(EffectType effectType = EffectType.Stun)
        {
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
            // Reselects with the current lock flag, then resumes the chase only if there is
            // something to chase.
            skillManager.SelectSkillToCast(statsManager.IsSkillLocked);

            if (controller.GetTargetableOpponentCount() > 0)
            {
                ToAccostState();
            }
        }

        public void OnEnemyChanged()
        {
            if (controller.GetTargetableOpponentCount() > 0)
            {
                // The target is set before switching, so the accost state's range check and Update
                // see the new target.
                accostState.targetToAccost = EnemyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                ToAccostState();
            }
        }

        public void OnAllyChanged()
        {
            if (controller.GetTargetableOpponentCount() > 0)
            {
                accostState.targetToAccost = AllyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                ToAccostState();
            }
        }
        
        public void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            // Unlike the accost and stun versions, this does not call StopMoving before handling
            // the event.
            switch (receivedEvent)
            {
                case EGameplayEvents.Start:

                    break;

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
