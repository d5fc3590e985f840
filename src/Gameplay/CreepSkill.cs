/*
 * Base class for creep skills. InitSkill wires references from the shared component hub,
 * subscribes to the controller's death delegate and to stat changes, gives every affect sender a
 * reference back to the skill and then builds the damage data. StartCooldown clears isReady and
 * re-arms it after delayCasting through Invoke, reporting to the controller; OnFinishCastingSkill
 * clears the manager's casting slot and lets the controller pick its next move. It also implements
 * the creep state interface, handling hard CC, death, party changes and game-end events in that
 * role.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

namespace Gameplay
{
    public class CreepSkill : MonoBehaviour, ISkill, ICreepState
    {
        [SerializeField] protected CreepComponents components = default(CreepComponents);
        protected CreepController controller;
        protected CreepSkillManager skillManager;
        protected CreepStatsManager statManager;
        protected Transform trans;
        //RESOURCE_MANAGER
        protected AllyManager allyManager;
        protected EnemyManager enemyManager;
        //DELAY_CASTING
        [Space(5)]
        public float delayCasting;
        [Header("Skill Stuff")]
        [SerializeField] protected SkillNumber skillNumber;
        [SerializeField] public bool isStopable;
        protected Spine.AnimationState animSpine;
        protected int skillLevel;

        public bool isReady = true;
        /// <summary>
        /// Returned by GetSkillAttackRange; CreepSkillManager stores it scaled by a random 0.8 to 1
        /// factor.
        /// </summary>
        public float horizontalRange = 2.5F;
        /// <summary>
        /// When false, GetHardCC ignores stun, freeze and charm entirely.
        /// </summary>
        [SerializeField] public bool isBreakable = true;
        public List<SkillAffectSender> affectSenders = new List<SkillAffectSender>();

        #region Configurate

        protected virtual void Start()
        {
            // Start runs InitSkill once per skill object, so the subscriptions below are made one
            // time.
            InitSkill();          
        }

        public virtual void InitSkill()
        {
            controller = components.CreepController;
            trans = components.Trans;
            statManager = components.CreepStatsManager;
            skillManager = components.CreepSkillManager;
            allyManager = AllyManager.Instance;
            enemyManager = EnemyManager.Instance;
            animSpine = components.SkeletonAnimation.state;
            // Adds to the controller's death delegate rather than replacing it, so every skill on
            // the unit gets notified.
            controller.OnDieAction += HandleOnCharacterDie;
            statManager.AddStatsChangeListener(HandleOnStatsChanged, true);
            SetAffecterReference();
            InitStructDamages();
        }

        public virtual void GetSkillStatsOnLevel(int level)
        {
            skillLevel = level;
        }

        protected virtual void InitStructDamages()
        {

        }

        protected virtual void HandleOnCharacterDie()
        {

        }

        protected virtual void HandleOnStatsChanged(ECharacterStat stat)
        {

        }

        public virtual void SetAffecterReference()
        {
            for (int i = 0; i < affectSenders.Count; i++)
            {
                affectSenders[i].SetAffacterStuff(this);
            }
        }

        public virtual void ActivateTheFirstAffecter()
        {
            // Only sender 0 is used by these helpers; affectSenders needs at least one entry
            // before a skill uses them.
            affectSenders[0].SetActive(true);
        }

        public virtual void DeactivateTheFirstAffecter()
        {
            affectSenders[0].SetActive(false);
        }

        public virtual float GetSkillAttackRange()
        {
            return horizontalRange;
        }

        #endregion

        #region Get_Set
        public virtual bool IsAvailable()
        {
            return isReady;
        }

        #endregion

        #region State_Methode

        public virtual void OnTriggerSkill()
        {
            // The base trigger only marks the skill busy; it schedules no refresh.
            isReady = false;
        }

        public void OnTriggerController()
        {

        }

        public virtual void OnTriggerSkill(HeroSkill theNextOne)
        {

        }

        public virtual void OnFinishCastingSkill()
        {
            skillManager.CurrentCastingSkill = null;
            controller.OnDoneCastSomeSkill();
        }

        public virtual void OnFinishCausingDamage()
        {
            Debug.LogError("Missing override!!");
        }
        public virtual void StartCooldown()
        {
            isReady = false;
            // Invoke runs through this MonoBehaviour, so RefreshCooldown fires delayCasting
            // seconds later while the object stays active.
            Invoke("RefreshCooldown", delayCasting);

        }

        public virtual void RefreshCooldown()
        {
            isReady = true;
            // Notifying the controller lets its current state react, for example an idle unit
            // starting an attack.
            controller.OnSomeSkillRefreshed();
        }

        /// <summary>
        /// Interrupts a cast by clearing the manager's casting slot and stopping movement; isReady
        /// is not restored, so a cooldown already started keeps running.
        /// </summary>
        public virtual void OnBreakCastingSkill()
        {
            skillManager.CurrentCastingSkill = null;
            controller.StopMoving();
        }

        public virtual void GetSilent(bool silentActivation)
        {

        }

        public virtual void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            Debug.Log(this.gameObject + " didn't affect on target!");
        }

        public virtual void SetAffacterLayer(bool isAlly)
        {
            for (int i = 0; i < affectSenders.Count; i++)
            {
                affectSenders[i].SetLayerOnParty(isAlly);
            }
        }
        #endregion

        #region FUNCTIONS
       
        public void FlipRotationOnCast()
        {
            var scale = trans.localScale;
            // Needs a non-null accost target. The unit faces right with positive x scale when the
            // target is to its right and is mirrored otherwise; z scale is forced to 1.
            if (trans.position.x < controller.accostState.targetToAccost.position.x)
                trans.localScale = new Vector3(Mathf.Abs(scale.x), scale.y, 1);
            else
                trans.localScale = new Vector3(-Mathf.Abs(scale.x), scale.y, 1);
        }
        public virtual void ReportTakenDamage(float value)
        {
            
        }
        #endregion

        #region STATE_METHODS
        public void Update()
        {
            
        }

        public void ToIdleState()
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

        public void ToNoneState()
        {
            
        }

        public void GetHardCC(EffectType effectType = EffectType.Stun)
        {
            // Each CC type first breaks the cast, then applies the matching controller reaction; a
            // non-breakable skill ignores all of them.
            switch (effectType)
            {
                case EffectType.Stun:
                    if (isBreakable)
                    {
                        OnBreakCastingSkill();
                        controller.GetStunned();
                    }
                    break;
                case EffectType.Freeze:
                    if (isBreakable)
                    {
                        OnBreakCastingSkill();
                        controller.GetFreeze();
                    }
                    break;
                case EffectType.Charm:
                    if (isBreakable)
                    {
                        OnBreakCastingSkill();
                        controller.GetCharm();
                    }
                    break;
                default:
                    break;
            }
        }

        public virtual void Die()
        {
            skillManager.CurrentCastingSkill = null;
            controller.StopMoving();
            controller.ToDieState();
            // Played on the cached AnimationState directly rather than through the controller, so
            // the time scale from the last animation stays in effect.
            animSpine.SetAnimation(0, "Die", false);
        }

        public void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {
            
        }

        public void OnSomeSkillRefreshed()
        {
            
        }

        public void OnEnemyChanged()
        {
            // The target is replaced only when one is available; otherwise the previous target is
            // kept.
            if (enemyManager.GetTargetableEnemyCount() > 0)
            {
                controller.accostState.targetToAccost = enemyManager.GetTheNearstTargetableArmy(trans.position.x);
            }
        }

        public void OnAllyChanged()
        {
            if (allyManager.GetTargetableAllyCount() > 0)
            {
                controller.accostState.targetToAccost = allyManager.GetTheNearstTargetableArmy(trans.position.x);
            }
        }

        public virtual void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            // Movement stops before the outcome is applied, so winners and losers freeze in place.
            controller.StopMoving();
            switch (receivedEvent)
            {
                // Allies win: allied units play victory and enemy units die; AllyLose mirrors
                // this.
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

        #endregion
    }
}
