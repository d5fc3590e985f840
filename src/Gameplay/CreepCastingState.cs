/*
 * The state while a skill is being cast. Death, silence, hard crowd control, target-list changes
 * and gameplay events are passed to skillManager.CurrentCastingSkill, so the running skill decides
 * how to react. Transitions, Update, UnGetHardCC and OnSomeSkillRefreshed do nothing here.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// The creep is casting a skill.
    /// </summary>
    public class CreepCastingState : ICreepState
    {
        private CreepSkillManager skillManager;
        
        public CreepCastingState(CreepComponents components)
        {
            skillManager = components.CreepSkillManager;
        }

        public void Die()
        {
            skillManager.CurrentCastingSkill.Die();
        }

        public void GetSilent(bool isActivation)
        {
            skillManager.CurrentCastingSkill.GetSilent(isActivation);
        }

        #region BASICS_STATE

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

        /// <summary>
        /// Nothing runs per frame. The skills end a cast from their own animation events through
        /// OnFinishCastingSkill.
        /// </summary>
        public void Update()
        {

        }

        #endregion BASIC_STATES

        public void GetHardCC(EffectType effectType = EffectType.Stun)
        {
            skillManager.CurrentCastingSkill.GetHardCC(effectType);
        }

        public void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {
            
        }

        /// <summary>
        /// Cooldown over, can be skill castble 
        /// </summary>
        public void OnSomeSkillRefreshed()
        {
            
        }

        public void OnEnemyChanged()
        {
            skillManager.CurrentCastingSkill.OnEnemyChanged();
        }

        public void OnAllyChanged()
        {
            skillManager.CurrentCastingSkill.OnAllyChanged();
        }

        public void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            // Gameplay events are dropped when no skill is currently casting.
            if (skillManager.CurrentCastingSkill)
                skillManager.CurrentCastingSkill.GameplayEventCallback(receivedEvent);
        }
    }
}
