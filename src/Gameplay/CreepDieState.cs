/*
 * The state of a dead creep. Every ICreepState member is empty, so once the controller switches
 * here, transitions, crowd control, silence, target changes and gameplay events have no effect.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// When the character died.
    /// </summary>
    public class CreepDieState : ICreepState
    {
        /// <summary>
        /// Takes no components, because no member touches the creep.
        /// </summary>
        public CreepDieState()
        {

        }

        #region STATES
        public void ToAccostState()
        {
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
        }

        public void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {
        }

        public void Die()
        {
        }

        public void GetSilent(bool activate)
        {
            
        }

        public void OnSomeSkillRefreshed()
        {
        }

        public void OnEnemyChanged()
        {
        }

        public void OnAllyChanged()
        {
        }

        public void GameplayEventCallback(EGameplayEvents someEvent)
        {
        }
    }
}
