/*
 * Base controller for a fighting unit. SetParty puts the unit on the player or enemy side,
 * registers it with the matching army manager, sets its physics layer and fetches its health bar.
 * The side then decides which opponents the unit looks for and which manager is told about
 * targetability changes and deaths. The controller also drives horizontal movement through the
 * rigidbody and plays Spine animations on track 0, with a time scale chosen by animation type. The
 * input hooks are empty virtual methods for subclasses.
 */
using System;
using Gameplay.Combat;
using UnityEngine;
using Spine;
using Spine.Unity;


namespace Gameplay
{
    public class CharacterController : MonoBehaviour, IController, ICharacterObject
    {
        [SerializeField] protected CharacterComponents components;

        protected EnemyManager enemyManager;
        protected AllyManager allyManager;
        protected Rigidbody2D rigid2D;
        protected Action actionOnDead;
        protected Transform trans;
        protected CharacterLayerSetter characterLayerSetter;
        protected StatsManager statsManager;
        

        public float DirectionSpeed
        {
            get => rigid2D.velocity.x;
            // The setter scales by move speed and zeroes vertical velocity, while the getter
            // returns the raw x velocity: setting -1 with MoveSpeed 3 gives velocity (-3, 0), and
            // reading the property back gives -3.
            set => rigid2D.velocity = new Vector2(value * statsManager.MoveSpeed, 0f);
        }
        
        [Header("Character Animation"), Space(10f)] protected SkeletonAnimation anim;

        protected Spine.AnimationState animationState; 

        protected bool isAlly;

        protected float moveSpeedTimeScale = 1f;
        protected float atkSpeedTimeScale = 1f;
        protected bool isTargetable = true;

        protected virtual void Start()
        {
            // The AnimationState is cached at Start, so SetAnimation needs Start to have run
            // first.
            animationState = anim.AnimationState;
        }

        public virtual void FindTargetToAttack()
        {
            if (isAlly)
                FindEnemyToAttack();
            else
                FindAllyToAttack();
        }

        public virtual Transform GetTransform()
        {
            return trans;
        }

        public virtual Vector3 GetPosition()
        {
            return trans.position;
        }

        public virtual float GetXPosition()
        {
            return trans.position.x;
        }

        public virtual void SetParty(bool isPlayerSide)
        {
            isAlly = isPlayerSide;
            if (isAlly)
                allyManager.AddArmy(this, statsManager.CharacterType);
            else
                enemyManager.AddArmy(this, statsManager.CharacterType);

            CharacterLayerSetter(isAlly);
            HealthBarColorSetter(isAlly);
        }

        public virtual int GetTargetableOpponentCount()
        {
            // Each side counts the targetable units of the opposing side.
            return isAlly ? enemyManager.GetTargetableEnemyCount() : allyManager.GetTargetableAllyCount();
        }

        public virtual void CharacterDie(ICharacterObject icb)
        {
            RemoveUnitOnDead();
        }

        public virtual bool IsTargetable
        {
            get => isTargetable;
            set
            {
                isTargetable = value;

                // Any assignment broadcasts on the unit's own side manager, even when the value
                // does not change.
                if (isAlly) allyManager.BroastCastChangeEvent();
                else enemyManager.BroastCastChangeEvent();
            }
        }

        public Action OnDieAction
        {
            get => actionOnDead;
            set => actionOnDead = value;
        }

        public virtual void GetSilent(bool effectActivation)
        {
        }

        public virtual void GetHardCC(EffectType effectType = EffectType.Stun)
        {
        }

        public virtual void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {
        }

        public virtual void OnPointerDownSkill(int skillID)
        {
        }

        public virtual void OnJoystickMove(float directionX)
        {
        }

        public virtual void OnJoystickTouchUp()
        {
        }

        public virtual void OnJoystickTouchDown()
        {
        }

        public virtual void OnPointerDownLeft()
        {
        }

        public virtual void OnPointerUpLeft()
        {
        }

        public virtual void OnPointerDownRight()
        {
        }

        public virtual void OnPointerUpRight()
        {
        }

        protected virtual void FindEnemyToAttack()
        {
        }

        protected virtual void FindAllyToAttack()
        {
        }

        protected virtual void CharacterLayerSetter(bool isAlly)
        {
            characterLayerSetter.SetRightLayer(isAlly);
        }

        protected virtual void HealthBarColorSetter(bool isAlly)
        {
            components.GetHealthBar(isAlly);
        }

        protected virtual void RemoveUnitOnDead()
        {
            if (isAlly)
                allyManager.RemoveDeadUnit(this, statsManager.CharacterType);
            else
                enemyManager.RemoveDeadUnit(this, statsManager.CharacterType);
        }

        public virtual void SetAnimation(string animationName, AnimationType animationType = AnimationType.None,
            bool isLoop = false)
        {
            // Track 0 is replaced, so the new animation cuts off whatever was playing there.
            animationState.SetAnimation(0, animationName, isLoop);

            switch (animationType)
            {
                case AnimationType.None:
                    // Attack and Movement use their own scales: with atkSpeedTimeScale 1.5 an
                    // attack clip plays at 1.5 times speed, and None resets playback to normal
                    // speed.
                    anim.timeScale = 1f;
                    break;
                case AnimationType.Attack:
                    anim.timeScale = atkSpeedTimeScale;
                    break;
                case AnimationType.Movement:
                    anim.timeScale = moveSpeedTimeScale;
                    break;
            }
        }
    }
}
