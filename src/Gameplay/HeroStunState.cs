/*
 * State while the hero cannot act. Movement and mode input is ignored, and skill presses are only
 * queued for later. UnGetHardCC chooses the next state when the effect ends, and target lookups
 * keep the accost target current while stunned. Death and match end are handled much as in the
 * move state.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// State While hero is Stunned by Enemies
    /// </summary>
    public class HeroStunState : IHeroState, IInputController
    {
        private HeroController controller;
        private Transform trans;
        private HeroSkillManager skillManager;

        public HeroStunState(HeroComponents components)
        {
            controller = components.HeroController;
            trans = components.HeroTransform;
            skillManager = components.HeroSkillManager;
        }

        #region State Methods
        public void Update()
        {
        }
        #endregion

        #region Alternate Mode State

        public void OnActivateManualMode() { }
        public void OnActivateAutoMode() { }
        public void ToIdleState() { }
        #endregion

        #region IInputListener Methods
        public void OnPointerDownAttack() { }
        public void OnPointerDownLeft() { }
        public void OnPointerDownRight() { }
        public void OnPointerUpLeft() { }
        public void OnPointerUpRight() { }
        public void OnPointerDownSwitchMode()
        {
        }
        public void OnPointerDownSkill(int skillID)
        {
            // Only remembers the skill; nothing is cast while stunned.
            skillManager.SelectTheNextSkillID(skillID);
        }
        public void OnJoystickMove(float directionX) { }
        public void OnJoystickTouchUp() { }
        public void OnJoystickTouchDown() { }
        #endregion

        public void ToAccostState() { }
        public void GetHardCC(EffectType effectType = EffectType.Stun) { }

        public void OnFinishCastASkill(int keepAtkChance = 0) { }
        public void Die()
        {
            // Movement stops before the die state and the one-shot Die animation.
            controller.StopMoving();
            controller.ToDieState();
            controller.SetAnimation("Die", AnimationType.None, false);
        }
        public void GetSilent(bool isActivation) { }
        public void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {
            // Returns early when no controller was found at construction.
            if(controller == null)
            {
                return;
            }
            switch (effectType)
            {
                // Only a freeze touches the animation state; stun and charm go straight to
                // choosing the next state.
                case EffectType.Freeze:
                    controller.SetAnimationState(true);
                    break;
            }

            // Movement input held during the stun resumes moving at once, ahead of any auto
            // targeting.
            if (controller.inputState != MoveInputState.None)
            {
                controller.FlipAndMoveWithInput();
                controller.ToMoveState();
                return;
            }
            controller.StopMoving();
            controller.inputState = MoveInputState.None;
            // Auto mode with targets goes to accost with a fresh target; otherwise the hero idles
            // with the looping Idle animation.
            if(controller.isAutoMode && controller.GetTargetableOpponentCount() > 0)
            {
                controller.FindTargetToAttack();
                controller.ToAccostState(2f);
                controller.accostState.ToAccostState();
                return;
            }
            controller.ToIdleState(0.5f);
            controller.SetAnimation("Idle", AnimationType.None, true);
        }
        public void OnEnemyChanged()
        {
            if (controller.isAutoMode && controller.GetTargetableOpponentCount() > 0)
            {
                // Only auto mode retargets on enemy changes, picking the enemy nearest in x to the
                // hero.
                controller.accostState.targetToAccost = EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
            }
        }
        public void OnAllyChanged()
        {
            // Unlike OnEnemyChanged, this runs in manual mode too and takes the nearest hero from
            // the ally manager.
            if (controller.GetTargetableOpponentCount() > 0)
            {
                controller.accostState.targetToAccost = AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
            }
        }
        public void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            // Unlike the move state, the hero is not stopped first. Allies win or die as the
            // result says, and enemies do the reverse.
            switch (receivedEvent)
            {
                case EGameplayEvents.AllyWin:
                    if(controller.isAlly)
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
