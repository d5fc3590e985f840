/*
 * Movement state of the hero state machine. Joystick and button input steer and flip the hero
 * while the controller moves it. Releasing input returns to idle, or, in auto mode with targets
 * present, picks a target and skill and either casts at once or accosts. Skill presses cast
 * immediately, and hard crowd control, death and match end hand control to other controller
 * states.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Handle state while hero is Moving
    /// </summary>
    public class HeroMoveState : IHeroState, IInputController
    {
        private HeroComponents                          components;
        private HeroController                          controller;
        private HeroSkillManager                        skillManager;
        private Transform                               trans;


        public HeroMoveState(HeroComponents heroComponents)
        {
            components = heroComponents;
            controller = components.HeroController;
            skillManager = components.HeroSkillManager;
            trans = components.HeroTransform;
        }

        #region State Methods
        public void Update()
        {
        }
        #endregion

        #region Alternate Mode State

        public void OnActivateManualMode()
        {
        }
        public void OnActivateAutoMode()
        {
            //no Normal attack in Auto Mode, so we ignore it in Move State
        }
        public void ToIdleState()
        {
            // Used by every release of movement input and as the fallback of a joystick release.
            controller.StopMoving();
            controller.ToIdleState(0.5f);
            controller.SetAnimation("Idle", AnimationType.None, true);
        }
        #endregion

        #region IInputListener Methods
        public void OnPointerDownSwitchMode()
        {
        }
        public void OnPointerDownSkill(int skillID)
        {
            // Unlike the stun state, which only queues the skill, a press here casts it straight
            // away.
            skillManager.CastSkillWithID(skillID);
        }
        public void OnJoystickMove(float directionX)
        {
            controller.DirectionSpeed = directionX;
            Vector3 heroScale = trans.localScale;
            // Zero counts as right. With scale (2, 2, 1), a direction of -0.3 sets (-2, 2, 1), and
            // 0.5 sets it back to (2, 2, 1); z is always reset to 1.
            if ((directionX >= 0) && (heroScale.x < 0))
            {
                trans.localScale = new Vector3(Mathf.Abs(heroScale.x), heroScale.y, 1);
            }
            else if((directionX < 0) && (heroScale.x > 0))
            {
                trans.localScale = new Vector3(-Mathf.Abs(heroScale.x), heroScale.y, 1);
            }
        }
        public void OnJoystickTouchUp()
        {
            // In manual mode, or in auto mode with no targetable opponent, a release simply goes
            // idle.
            if(controller.isAutoMode)
            {
                if(controller.GetTargetableOpponentCount() > 0)
                {
                    // Target and skill are picked before ToAccostState, which checks the range to
                    // that target.
                    controller.FindTargetToAttack();
                    controller.SelectSkillToCast();
                    ToAccostState();
                    return;
                }
            }
            ToIdleState();
        }
        public void OnJoystickTouchDown()
        {
        }
        public void OnPointerDownRight()
        {
            controller.FlipAndMoveWithInput();
        }
        public void OnPointerUpRight()
        {
            ToIdleState();
        }
        public void OnPointerDownLeft()
        {
            controller.FlipAndMoveWithInput();
        }
        public void OnPointerUpLeft()
        {
            ToIdleState();
        }
        #endregion

        public void ToAccostState()
        {
            // In range, the selected skill is cast from this state; otherwise the accost state
            // takes over with the looping Move animation.
            if (controller.accostState.IsTargetInAttackRange())
            {
                skillManager.CastSelectedSkill();
            }
            else
            {
                controller.ToAccostState(2f);
                controller.SetAnimation("Move", AnimationType.Movement, true);
            }
        }
        public void GetHardCC(EffectType effectType = EffectType.Stun)
        {
            // Effect types other than stun, freeze and charm are ignored here.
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
            }
        }
        public void Die()
        {
            // Same death sequence as the stun state: stop, enter the die state, then play the
            // one-shot Die animation.
            controller.StopMoving();
            controller.ToDieState();
            controller.SetAnimation("Die", AnimationType.None, false);
        }
        public void GetSilent(bool isActivation) { }
        public void UnGetHardCC(EffectType effectType = EffectType.Stun) { }
        public void OnEnemyChanged()
        {
        }
        public void OnAllyChanged()
        {
        }
        public void OnFinishCastASkill(int keepAtkChance = 0) { }
        public void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            // Every event first stops the hero in the stun state; Start changes nothing more, so
            // the hero stays stunned until something else moves it on.
            controller.ToStunState();
            controller.StopMoving();
            switch (receivedEvent)
            {
                case EGameplayEvents.Start:
                    break;
                case EGameplayEvents.AllyWin:
                    // On a win, allies celebrate and enemies die; AllyLose does the reverse.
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
            }
        }
    }
}
