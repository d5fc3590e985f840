/*
 * The state while a creep is stunned, frozen or charmed. Transitions, new crowd control, silence,
 * skill refreshes and target changes are ignored. The way out is UnGetHardCC. It resumes the
 * animation after a freeze, stops the creep, and then either finds a target and re-enters the
 * accost state or goes idle. Death and end-of-battle events are handled as in the other states.
 */
using UnityEngine;
using Spine.Unity;

namespace Gameplay
{
    /// <summary>
    /// The character is stunned, frozen or charmed.
    /// </summary>
    public class CreepStunState : ICreepState
    {
        private CreepController controller;

        private CreepSkillManager skillManager;

        private SkeletonAnimation animSpine;

        public CreepStunState(CreepComponents components)
        {
            controller = components.CreepController;
            skillManager = components.CreepSkillManager;

            animSpine = components.SkeletonAnimation;
        }

        #region STATES
        /// <summary>
        /// Movement stops before the switch to the die state, then the die animation plays once.
        /// </summary>
        public void Die()
        {
            controller.StopMoving();
            controller.ToDieState();

            animSpine.state.SetAnimation(0, CommonStaticFields.ANIMATION_DIE, false);
        }

        public void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            // Movement stops first for every event, including ones no case handles.
            controller.StopMoving();

            switch (receivedEvent)
            {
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

        public void GetHardCC(EffectType effectType = EffectType.Stun)
        {
        }

        public void GetSilent(bool activate)
        {
            
        }

        public void OnAllyChanged()
        {
        }

        public void OnEnemyChanged()
        {
        }

        public void OnSomeSkillRefreshed()
        {
        }

        public void ToAccostState()
        {
           
        }

        public void ToCastingState()
        {
        }

        public void ToDieState()
        {
        }

        public void ToIdleState()
        {
        }

        public void ToNoneState()
        {
        }

        public void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {
            if (controller == null)
                return;

            if (effectType == EffectType.Freeze)
            {
                // Of the three effects, only Freeze needs SetAnimationState(true) on release.
                controller.SetAnimationState(true);
            }

            controller.StopMoving();

            if (controller.GetTargetableOpponentCount() > 0)
            {
                // A target is found before entering the accost state, so the chase has somewhere
                // to go.
                controller.FindTargetToAttack();

                controller.ToAccostState();

                controller.accostState.ToAccostState();
            }
            else
            {
                // With no targetable opponents, the creep goes idle and plays the looping-free
                // "Idle" animation.
                controller.ToIdleState();

                controller.SetAnimation("Idle", AnimationType.None);
            }
        }

        public void Update()
        {
        } 
        #endregion STATES
    }
}
