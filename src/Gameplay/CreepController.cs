/*
 * Drives one creep unit. It holds the unit's state objects, forwards Update and party or game
 * events to whichever one is currentState, and turns skill, crowd-control and death calls into
 * velocity, Spine animation and manager changes. Awake caches components and the ally and enemy
 * manager singletons, and Start builds the states and caches the animation state, so anything that
 * touches currentState or animState needs Start to have run. SetParty registers the unit with its
 * own party's manager and subscribes it to the opposing party's update event and to game events.
 * Die reverses that, fades the skeleton and hands the object back to its pool after 3.5 s.
 */
using Spine.Unity;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine;
using System;

namespace Gameplay
{
    public class CreepController : MonoBehaviour, ICharacterObject, IController
    {
        /// <summary>
        /// Hub for the unit's sibling components: rigidbody, skeleton, skill and stats managers,
        /// hit box, pool and health bar.
        /// </summary>
        [SerializeField] protected CreepComponents creepComponents = default(CreepComponents);
        [Space(10)] protected Rigidbody2D rigid2D;
        protected SkeletonAnimation anim;
        protected Spine.AnimationState animState;
        protected CreepSkillManager creepSkillManager;
        protected CreepStatsManager creepStatsManager;
        protected EnemyManager enemyManager;
        protected AllyManager allyManager;
        /// <summary>
        /// The state that Update, the manager events and the crowd-control calls are forwarded to;
        /// it is null until StateInit runs from Start.
        /// </summary>
        public ICreepState currentState;
        public CreepAccostState accostState;
        public CreepCastingState castingState;
        public CreepDieState dieState;
        public CreepIdleState idleState;
        public CreepStunState stunState;
        public CreepVictoryState victoryState;
        [System.NonSerialized] public Transform trans;
        [Header("Set Party")]
        public bool isAlly;
        public bool isTargetable;
        /// <summary>
        /// Multicast delegate raised from Die; each CreepSkill adds its HandleOnCharacterDie here
        /// in InitSkill.
        /// </summary>
        private Action onDieAction;
        [SerializeField] protected AudioSource audio_Death;

        private void Awake()
        {
            trans = transform;
            rigid2D = creepComponents.Rigid2D;
            creepSkillManager = creepComponents.CreepSkillManager;
            creepStatsManager = creepComponents.CreepStatsManager;
            enemyManager = EnemyManager.Instance;
            allyManager = AllyManager.Instance;
        }

        #region Configurate

        private void StateInit()
        {
            accostState = new CreepAccostState(creepComponents);
            castingState = new CreepCastingState(creepComponents);
            dieState = new CreepDieState();
            idleState = new CreepIdleState(creepComponents);
            stunState = new CreepStunState(creepComponents);
            victoryState = new CreepVictoryState();
            // Every spawn starts idle; DoStuffOnSpawned and FindTargetToAttack move on from here.
            currentState = idleState;
        }

        private void Start()
        {
            StateInit();
            anim = creepComponents.SkeletonAnimation;
            animState = anim.state;
        }
        protected virtual void OnEnable()
        {
            // DoStuffOnSpawned is delayed by one frame's deltaTime, while the stats reset runs at
            // once on every enable, including re-enables from the pool.
            Invoke("DoStuffOnSpawned", Time.deltaTime);
            creepStatsManager.DoStuffOnSpawned();
        }


        #endregion


        protected virtual void Update()
        {
            currentState.Update();
        }
        #region Get_Set

        /// <summary>
        /// The setter treats value as a direction factor scaled by CurrentSpeed, so 1 with a
        /// CurrentSpeed of 3 gives velocity (3, 0) and 0 stops the unit; the getter returns the raw
        /// x velocity and does not divide it back.
        /// </summary>
        public float DirectionSpeed
        {
            get
            {
                return rigid2D.velocity.x;
            }
            set
            {
                // Y velocity is always forced to 0, so creeps only move horizontally through this
                // setter.
                rigid2D.velocity = new Vector2(value * creepStatsManager.CurrentSpeed, 0);
            }
        }

        /// <summary>
        /// Unlike DirectionSpeed, the value is used as the x velocity as is; push and pull effects
        /// use this to set exact speeds.
        /// </summary>
        public float DirectionAbsSpeed
        {
            get
            {
                return rigid2D.velocity.x;
            }
            set
            {
                rigid2D.velocity = new Vector2(value, 0);
            }
        }

        public bool IsTargetable
        {
            get
            {
                return isTargetable;
            }
            // Changing targetability broadcasts through the unit's own party manager, whose update
            // event reaches the opposing units' OnAllyChanged or OnEnemyChanged so they can
            // re-pick targets.
            set
            {
                isTargetable = value;
                if (isAlly) allyManager.BroastCastChangeEvent();
                else enemyManager.BroastCastChangeEvent();
            }
        }

        public Action OnDieAction
        {
            get
            {
                return onDieAction;
            }

            set
            {
                onDieAction = value;
            }
        }

        #endregion


        #region Public_methodes
        /// <summary>
        /// Does nothing while no opponent is targetable. An ally searches the enemy manager and an
        /// enemy searches the ally manager. Because FindXToAttack may already have switched
        /// currentState to idle, ToAccostState is asked of whichever state is current after the
        /// search.
        /// </summary>
        public void FindTargetToAttack()
        {
            if (GetTargetableOpponentCount() > 0)
            {
                if (isAlly) FindEnemyToAttack();
                else FindAllyToAttack();
                currentState.ToAccostState();
            }
        }

        public virtual void FindAllyToAttack()
        {
            // Picks the targetable ally nearest along x to this unit; a null result sends the unit
            // idle, otherwise a skill is pre-selected, limited to skill 0 while skills are locked.
            accostState.targetToAccost = allyManager.GetTheNearstTargetableArmy(trans.position.x);
            if(!accostState.targetToAccost)
                currentState.ToIdleState();
            else
                creepSkillManager.SelectSkillToCast(creepStatsManager.IsSkillLocked);
        }

        public virtual void FindEnemyToAttack()
        {
            accostState.targetToAccost = enemyManager.GetTheNearstTargetableArmy(trans.position.x);
            if (!accostState.targetToAccost)
                currentState.ToIdleState();
            else
                creepSkillManager.SelectSkillToCast(creepStatsManager.IsSkillLocked);
        }


        public Transform GetTransform()
        {
            return trans;
        }

        public Vector3 GetPosition()
        {
            return trans.position;
        }

        public float GetXPosition()
        {
            return trans.position.x;
        }


        /// <summary>
        /// Called when the unit is spawned for a side. The manager fields are re-fetched if null,
        /// since SetParty may run before Awake has cached them. The unit listens to the opposing
        /// party's update event so it can react to target changes. The final SetActive(true)
        /// triggers OnEnable, so spawn logic runs after party, layers and health bar are set.
        /// </summary>
        public void SetParty(bool isAlly)
        {
            this.isAlly = isAlly;
            #region Allignment
            if (isAlly)
            {
                if (allyManager != null)
                    allyManager.AddArmy(this);
                else
                {
                    allyManager = AllyManager.Instance;
                    allyManager.AddArmy(this);
                }
                // Allies react to changes in the enemy list; enemies subscribe to the ally list in
                // the other branch.
                EnemyManager.enemyUpdated += OnEnemyChangeCallback;
            }
            else
            {
                if (enemyManager != null)
                    enemyManager.AddArmy(this);
                else
                {
                    enemyManager = EnemyManager.Instance;
                    enemyManager.AddArmy(this);
                }
                AllyManager.allyUpdated += OnAllyChangeCallback;
            }
            GameplayManager.Instance.gameEvent += GameplayEventCallback;
            CharacterLayerSetter(this.isAlly);
            HealthBarColorSetter(this.isAlly);
            gameObject.SetActive(true);
            #endregion
        }

        /// <summary>
        /// The passed character is ignored; the call only unregisters this unit from its own party
        /// manager.
        /// </summary>
        public void CharacterDie(ICharacterObject ico)
        {
            RemoveUnitOnDead();
        }

        protected virtual void RemoveUnitOnDead()
        {
            if (isAlly)
                allyManager.RemoveDeadArmy(this);
            else
                enemyManager.RemoveDeadArmy(this);
        }

        /// <summary>
        /// Counts the other side: allies ask the enemy manager and enemies ask the ally manager.
        /// </summary>
        public int GetTargetableOpponentCount()
        {
            if (isAlly)
                return enemyManager.GetTargetableEnemyCount();
            else
                return allyManager.GetTargetableAllyCount();
        }

        /// <summary>
        /// Both party handlers are removed whichever side the unit is on; removing a handler that
        /// was never added leaves a C# event unchanged.
        /// </summary>
        protected virtual void StopListenningEvents()
        {
            EnemyManager.enemyUpdated -= OnEnemyChangeCallback;
            AllyManager.allyUpdated -= OnAllyChangeCallback;
            GameplayManager.Instance.gameEvent -= GameplayEventCallback;
        }
        #endregion


        #region Private_methodes

        protected virtual void DoStuffOnSpawned()
        {
            // Restores full opacity, undoing the alpha fade from DoFadeOnDie when a pooled unit is
            // reused.
            creepComponents.SkeletonAnimation.skeleton.SetColor(new Color32(255, 255, 255, 255));
            // Re-enables the hit box that CreepStatsManager registers as this unit's damage
            // receiver.
            creepComponents.MecanimBox.enabled = true;

            ToIdleState();
            FindTargetToAttack();
        }

        protected virtual void OnEnemyChangeCallback()
        {
            // Events can arrive before Start has built the states, so a null state is skipped.
            if (currentState != null)
                currentState.OnEnemyChanged();
        }

        protected virtual void OnAllyChangeCallback()
        {
            if (currentState != null)
                currentState.OnAllyChanged();
        }

        private void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            if (currentState != null)
                currentState.GameplayEventCallback(receivedEvent);
        }

        private void CharacterLayerSetter(bool isAlly)
        {
            creepComponents.CharacterLayerSetter.SetRightLayer(isAlly);
            creepComponents.CreepSkillManager.SetSkillAffacterLayer(isAlly);
        }

        private void HealthBarColorSetter(bool isAlly)
        {
            creepComponents.GetHealthBar(isAlly);
        }
        #endregion


        #region ANIMATION_METHOD
        /// <summary>
        /// Sets the Spine playback speed from the animation type (attack speed for attacks, move
        /// speed rate for movement, 1 otherwise) and replaces whatever plays on track 0. The
        /// returned TrackEntry lets callers attach event handlers, as CreepNormalAttack does for
        /// its hit timing.
        /// </summary>
        public virtual TrackEntry SetAnimation(string animationName, AnimationType animationType = AnimationType.None, bool isLoop = false)
        {
            switch (animationType)
            {
                case AnimationType.None:
                    anim.timeScale = 1;
                    break;
                case AnimationType.Attack:
                    anim.timeScale = creepStatsManager.AttackSpeed;
                    break;
                case AnimationType.Movement:
                    anim.timeScale = creepStatsManager.MoveSpeedRate;
                    break;
            }
            return animState.SetAnimation(0, animationName, isLoop);
        }

        /// <summary>
        /// Clears the old state, swaps the data asset and re-initializes with overwrite, then
        /// re-caches AnimationState, because the previously cached state belongs to the old
        /// skeleton data.
        /// </summary>
        public virtual void UpdateSkeletonData(SkeletonDataAsset dataAsset)
        {
            anim.ClearState();
            anim.skeletonDataAsset = dataAsset;
            anim.Initialize(true);
            animState = anim.AnimationState;
        }

        public virtual void SetAnimationState(bool isEnabled)
        {
            anim.enabled = isEnabled;
        }
        #endregion


        #region StateMethode
        /// <summary>
        /// Called when a skill finishes casting. A dead unit stays untouched. Otherwise the unit
        /// stops and, if an opponent is targetable and a skill could be selected, either walks
        /// toward the target when out of range or casts the selected skill at once; with no
        /// opponent or no ready skill it goes idle. The skill result is tested through Unity's
        /// object-to-bool conversion, so null means none selected.
        /// </summary>
        public virtual void OnDoneCastSomeSkill()
        {
            if (currentState == dieState)
                return;
            StopMoving();
            if (GetTargetableOpponentCount() > 0 && creepSkillManager.SelectSkillToCast(creepStatsManager.IsSkillLocked))
            {
                if (!accostState.IsTargetInAttackRange())
                {
                    currentState = accostState;
                    SetAnimation("Move", AnimationType.Movement, true);
                }
                else
                {
                    creepSkillManager.CastSelectedSkill();
                }
            }
            else
            {
                currentState = idleState;
                SetAnimation("Idle", AnimationType.None, true);
            }
        }

        public void StopMoving()
        {
            DirectionSpeed = 0;
        }

        public void OnSomeSkillRefreshed()
        {
            currentState.OnSomeSkillRefreshed();
        }

        public virtual void SelectSkillToCast()
        {
            creepSkillManager.SelectSkillToCast(creepStatsManager.IsSkillLocked);
        }

        public virtual void ToAccostState()
        {
            currentState = accostState;
            SetAnimation("Move", AnimationType.Movement, true);
        }

        public virtual void ToDieState()
        {
            currentState = dieState;
        }

        public virtual void ToStunState()
        {
                currentState = stunState;
        }

        public virtual void ToVictoryState()
        {
            // The skeleton may have been disabled by a freeze, so it is re-enabled before the
            // victory animation plays.
            creepComponents.SkeletonAnimation.enabled = true;
            currentState = victoryState;
            // A random 0.1 to 0.5 s delay before the clip keeps winning units from starting their
            // victory animations on the same frame.
            Invoke("PlayVictoryAnimationClip", UnityEngine.Random.Range(0.1f,0.5F));
        }

        protected virtual void PlayVictoryAnimationClip()
        {
            SetAnimation("Victory", AnimationType.None, true);
        }

        public virtual void ToCastingState(CreepSkill creepSkill)
        {
                currentState = castingState;
                creepSkillManager.CurrentCastingSkill = creepSkill;
                StopMoving();
        }

        public virtual void ToIdleState(float idleTime = 0)
        {
                currentState = idleState;
        }

        /// <summary>
        /// Coroutine started by CreepStatsManager. The unit is hard-CC'd through its current state,
        /// then moved toward the destination and stopped deltaX short of it on the side it came
        /// from. Example: x 10, destination 4, deltaX 1, speed 5 gives velocity -5 and targetX 5;
        /// the second loop waits while x &gt; 5, then the position snaps to exactly 5 and the unit
        /// stops.
        /// </summary>
        public virtual IEnumerator GetPullEffect(SPullEffect pull)
        {
            GetHardCC();
            DirectionAbsSpeed = Mathf.Sign(pull.desPosition.x - trans.position.x) * pull.speed;
            float offsetPulledX = Mathf.Sign(trans.position.x - pull.desPosition.x) * pull.deltaX;
            float targetX = pull.desPosition.x + offsetPulledX;
            if (trans.position.x <= pull.desPosition.x)
            {
                while (trans.position.x <= targetX)
                {
                    yield return null;
                }
            }
            else
            {
                while (trans.position.x > targetX)
                {
                    yield return null;
                }
            }
            // Snapping removes the overshoot from the last physics step before the frame the loop
            // noticed it.
            trans.position = new Vector3(targetX, trans.position.y, trans.position.z);
            StopMoving();
        }

        /// <summary>
        /// Moves the unit away from pushPoint with speed falling linearly to zero over pushTime.
        /// Example: speed 6 and pushTime 0.5 give a = -12, so at t = 0.25 the velocity is 3.
        /// Unity's Mathf.Sign returns 1 for 0, so a unit exactly on pushPoint is pushed toward
        /// positive x.
        /// </summary>
        public virtual IEnumerator GetPushEffect(SPushEffect pushStruct)
        {
            float a = -pushStruct.speed / pushStruct.pushTime;
            float t = 0;
            float v = 0;
            float pushSign = Mathf.Sign(trans.position.x - pushStruct.pushPoint.x);
            DirectionAbsSpeed = pushSign * pushStruct.speed;
            while (t < pushStruct.pushTime)
            {
                yield return null;
                t += Time.deltaTime;
                v = pushStruct.speed + a * t;
                DirectionAbsSpeed = pushSign * v;
            }
            StopMoving();
        }

        public virtual IEnumerator GetKnockEffect(SKnockEffect knockStruct)
        {
            // Only the skeleton's child transform is moved, so the rigidbody root and its
            // horizontal movement are unaffected.
            Transform modelTransform = creepComponents.SkeletonAnimation.transform;
            float v0 = knockStruct.v0;
            // With a = -2·v0/duration the height y = v0·t − v0·t²/duration returns to 0 at t =
            // duration and peaks at v0·duration/4 at half time; v0 4 and duration 1 give a peak of
            // 1 at 0.5 s.
            float a = -v0 * 2 / knockStruct.duration;
            float knockTime = 0;
            float y = 0;
            while (knockTime < knockStruct.duration)
            {
                yield return null;
                knockTime += Time.deltaTime;
                y = v0 * knockTime + a / 2 * knockTime * knockTime;
                modelTransform.localPosition = new Vector3(modelTransform.localPosition.x, y, modelTransform.localPosition.z);
            }
            // The last frame can step past duration and leave y slightly negative, so the model is
            // reset; x and z are zeroed as well.
            modelTransform.localPosition = Vector3.zero;
        }

        public virtual void GetStunned()
        {
            StopMoving();
            ToStunState();
            SetAnimation("Stun", AnimationType.None, true);
        }

        /// <summary>
        /// Returns to idle, then retries targeting; when an opponent is targetable, ToAccostState
        /// switches to accost with the Move animation.
        /// </summary>
        public virtual void GetUnstunned()
        {
            currentState = idleState;
            SetAnimation("Idle", AnimationType.None, true);
            FindTargetToAttack();
            if (GetTargetableOpponentCount() > 0)
                ToAccostState();
        }

        public virtual void GetFreeze()
        {
            StopMoving();
            ToStunState();
            // Disabling the skeleton holds the current pose; UnGetFreeze and Die re-enable it.
            creepComponents.SkeletonAnimation.enabled = false;
        }
        
        public virtual void UnGetFreeze()
        {
            creepComponents.SkeletonAnimation.enabled = true;
            currentState = idleState;
            SetAnimation("Idle", AnimationType.None, true);
            FindTargetToAttack();
            if (GetTargetableOpponentCount() > 0)
                ToAccostState();
        }

        /// <summary>
        /// Charm reuses the stun state for control but plays the looping Victory animation.
        /// </summary>
        public virtual void GetCharm()
        {
            StopMoving();
            ToStunState();
            SetAnimation("Victory", AnimationType.None, true);
        }

        public virtual void UnGetCharm()
        {
            currentState = idleState;
            SetAnimation("Idle", AnimationType.None, true);
            FindTargetToAttack();
            if (GetTargetableOpponentCount() > 0)
                ToAccostState();
        }

        public void ToMoveState()
        {
        }

        public void ToCastingState(HeroSkill castingSkill)
        {
        }

        public void ToManualMode()
        {
        }

        public void ToAutoMode()
        {
        }

        public virtual void GetHardCC(EffectType effectType = EffectType.Stun)
        {
            // The current state decides how hard CC applies; a CreepSkill in that role breaks only
            // a breakable cast.
            currentState.GetHardCC(effectType);
        }

        public virtual void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {
            currentState.UnGetHardCC(effectType);
        }

        /// <summary>
        /// Silence reaches the current state and every skill except index 0 (see
        /// SetSkillSilentStatus).
        /// </summary>
        public virtual void GetSilent(bool effectActivation)
        {
            currentState.GetSilent(effectActivation);
            creepSkillManager.SetSkillSilentStatus(effectActivation);
        }
        #endregion

        [ContextMenu("Die")]
        public virtual void Die()
        {
            // Events are unsubscribed before the game-over check, so after game over the unit
            // stops listening but skips the rest of death handling.
            StopListenningEvents();
            if (GameplayManager.isGameOver) return;
            // Re-enables a frozen skeleton so the death animation started by the state can play.
            creepComponents.SkeletonAnimation.enabled = true;
            currentState.Die();
            RemoveUnitOnDead();
            if(OnDieAction != null)
                OnDieAction();
            // The fade starts after 2 s and lasts 0.5 s, so it completes before the object is
            // disabled at 3.5 s.
            DoFadeOnDie();
            Invoke("DisableObject", 3.5f);
            SoundManager.PlaySound(audio_Death);
        }

        /// <summary>
        /// Pool return errors are logged instead of thrown, so the object is still deactivated.
        /// </summary>
        void DisableObject()
        {
            try
            {
                creepComponents.Pool.PushInstance(creepComponents);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Push Instance {0}", e);
            }
            gameObject.SetActive(false);
        }

        protected virtual void DoFadeOnDie()
        {
            DOTween.To(() => 255, x => anim.skeleton.SetColor(new Color32(255, 255, 255, (byte)x)), 0, .5f).SetDelay(2F);

        }

        [ContextMenu("Log State")]
        public void LogState()
        {
            // While casting, the current target is logged instead of the state.
            if (currentState == castingState)
                Debug.Log(accostState.targetToAccost);
            else
                Debug.Log(currentState);
        }

        #region DEBUG_CONTEXT_MENU
        [ContextMenu("Invisible")]
        public void ChangeTargetableStatus()
        {
            // Goes through the property so the party broadcast fires too.
            IsTargetable = !isTargetable;
        }
        #endregion
    }
}
