/*
 * Animation component whose lifecycle and spawn hooks all do nothing, so a character can have one
 * without animation logic; the methods are virtual for subclasses to fill.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Animation = Spine.Animation;
using AnimationState = Spine.AnimationState;

namespace Gameplay.Combat
{
    public class SpineAnimationComponent : MonoBehaviour, IAnimationComponent
    {
        public virtual void OnInitComponent(ICharacter characteManager)
        {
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
    }
}
