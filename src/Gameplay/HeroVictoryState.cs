/*
 * Final state after a match ends. Every member has an empty body, so input, skill presses, crowd
 * control, target changes, death and further match events are all ignored once a hero is here.
 */
namespace Gameplay
{
    /// <summary>
    /// Handle state while a Team ally VICTORY
    /// </summary>
    public class HeroVictoryState : IHeroState, IInputController
    {
        /// <summary>
        /// Holds no references, so it needs no components to build.
        /// </summary>
        public void Update() { }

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
        public void OnPointerDownSwitchMode() { }
        public void OnPointerDownSkill(int skillID) { }
        public void OnJoystickMove(float directionX) { }
        public void OnJoystickTouchUp() { }
        public void OnJoystickTouchDown() { }
        #endregion

        public void ToAccostState() { }
        public void GetHardCC(EffectType effectType = EffectType.Stun) { }

        public void OnFinishCastASkill(int keepAtkChance = 0) { }
        /// <summary>
        /// A victorious hero cannot be killed through this state.
        /// </summary>
        public void Die() { }
        public void GetSilent(bool isActivation) { }
        public void UnGetHardCC(EffectType effectType = EffectType.Stun) { }
        public void OnEnemyChanged() { }
        public void OnAllyChanged() { }
        /// <summary>
        /// Later match events leave the hero in this state.
        /// </summary>
        public void GameplayEventCallback(EGameplayEvents receivedEvent) { }
    }
}
