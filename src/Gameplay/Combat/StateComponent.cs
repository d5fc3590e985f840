/*
 * Base character state component. OnInitComponent stores the owning character in the protected
 * field, and every lifecycle hook from awake through death is an empty virtual method for
 * subclasses to override. OnDieAction is a settable callback slot, and IsTargetable can only be
 * written from inside this class.
 */
using System;
using UnityEngine;

namespace Gameplay.Combat
{
    public class StateComponent : MonoBehaviour, IStateComponent
    {
        protected ICharacter character;

        #region IEngineComponent
        public virtual void OnInitComponent(ICharacter characteManager)
        {
            character = characteManager;
        }

        public virtual void OnAwakeComponent()
        {
            
        }

        public virtual void OnEnableComponent()
        {

        }

        public virtual void OnStartComponent()
        {

        }

        public virtual void OnUpdateComponent(float deltaTime)
        {

        }

        public virtual void OnDisableComponent()
        {

        }

        public virtual void OnCharacterSpawned()
        {

        }

        public virtual void OnCharacterDead()
        {

        }
        #endregion

        public Action OnDieAction { get; set; }

        public bool IsTargetable { get; private set; }
    }
}
