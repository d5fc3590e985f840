/*
 * Drives one hero as a state machine. Awake caches sibling components and creates one instance of
 * each IHeroState, starting in idle. Start hooks the skeleton's AnimationState and subscribes to
 * gameplay events and to roster changes of the opposing side. Per-frame updates, roster changes,
 * gameplay events, inputs, crowd-control calls and skill endings are forwarded to currentState,
 * and the To...State methods swap it. States share inputState, isAutoMode,
 * accostState.targetToAccost and the skill manager's current and queued skills.
 */
using System;
using System.Collections;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using Spine;

namespace Gameplay
{
    public class HeroController : MonoBehaviour, IInputController, IController, ICharacterObject
    {
        #region Variables
        [HideInInspector]
        public Hero.Data.HeroId heroId;

        [SerializeField]
        protected HeroComponents heroComponents;
        protected HeroSkillManager heroSkillManager;
        protected HeroStatsManager heroStats;

        protected SkeletonAnimation anim;
        protected Spine.AnimationState animationState;

        protected EnemyManager enemyManager;
        protected AllyManager allyManager;

        [Space(5)]
        [SerializeField] protected bool selectedInHandle = false;
        /// <summary>
        /// Last movement direction from the buttons or joystick. It is set before each input is
        /// forwarded, so the state and OnDoneCastSomeSkill can resume movement from it.
        /// </summary>
        [NonSerialized] public MoveInputState inputState = MoveInputState.None;

        private Rigidbody2D rigid2D;
        /// <summary>
        /// Invoked once from Die, after the hero has left its rosters; HeroComponents adds its
        /// death handler here in Start.
        /// </summary>
        private Action onDieAction;


        #region Sound Effect
        [Header("Sound Effect")]
        [SerializeField]
        private AudioSource audio_Die;
        #endregion
        #region States
        /// <summary>
        /// The active state. Update and every input, event and crowd-control call delegate to it,
        /// and InitStates assigns it in Awake before any of them can run.
        /// </summary>
        public IHeroState currentState;
        public HeroIdleState idleState;
        public HeroMoveState moveState;
        public HeroAccostState accostState;
        public HeroCastingState castingState;
        public HeroStunState stunState;
        public HeroDieState dieState;
        public HeroVictoryState victoryState;
        public HeroBackwardState backwardState;
        #endregion


        /// <summary>
        /// True when the hero picks targets and skills itself. ARAM_Campaign forces it on in Start;
        /// ChangeControlMode, ToAutoMode and the manual-mode methods change it.
        /// </summary>
        [NonSerialized]
        public bool isAutoMode = false;

        private Transform trans;

        /// <summary>
        /// Writing this public field directly skips the broadcast; only writes through IsTargetable
        /// notify the side's manager.
        /// </summary>
        public bool isTargetable = true;

        #region Set Party
        [Header("Set Party")]
        public bool isAlly = false;
        #endregion
        #endregion
        #region Properties
        #region DOTween Setter Attribute      
        /// <summary>
        ///Return direction
        /// </summary>
        /// <value>
        /// return  1 if toward right
        /// return  -1 if toward left
        /// </value>
        public int Direction { get { return (int)Mathf.Sign(trans.localScale.x); } }
        /// <summary>
        /// Get velocity x component of hero's rigidbody
        /// </summary>
        public float DirectionSpeed
        {
            // Returns the raw x velocity, not divided by MoveSpeed, so it does not round-trip with
            // the setter.
            get { return rigid2D.velocity.x; }
            // The value is a direction factor scaled by MoveSpeed, and vertical velocity is
            // zeroed: -1 with MoveSpeed 3 gives velocity (-3, 0).
            set { rigid2D.velocity = new Vector2(value * heroStats.MoveSpeed, 0); }
        }

        /// <summary>
        /// Get velocity x component of character's rigidbody
        /// </summary>
        public float DirectionAbsSpeed
        {
            get { return rigid2D.velocity.x; }
            // Sets the x velocity in world units without MoveSpeed scaling and zeroes y; the pull
            // and push effects use it.
            set { rigid2D.velocity = new Vector2(value, 0); }
        }
        #endregion
        public bool SelectedInHandle { get => selectedInHandle; set => selectedInHandle = value; }

        public bool IsTargetable
        {
            get => isTargetable;
            // Every change notifies the manager of the hero's own side: allyManager for allies,
            // enemyManager otherwise.
            set
            {
                isTargetable = value;
                if (isAlly)
                {
                    allyManager.BroastCastChangeEvent();
                }
                else
                {
                    enemyManager.BroastCastChangeEvent();
                }
            }
        }

        public Action OnDieAction
        {
            get => onDieAction;
            set => onDieAction = value;
        }
        /// <summary>
        /// Current animation state, use to trigger event of animation
        /// </summary>
        /// <value>Animation current state</value>
        public Spine.AnimationState AnimationState { get => animationState; set => animationState = value; }
        #endregion
        #region Implement Health Bar
        public int CurrentHealth
        {
            get { return heroStats.Health; }
        }
        public int MaxHealth
        {
            // Maximum comes from OriginStats, while CurrentHealth reads the live stats.
            get { return heroStats.OriginStats.Health; }
        }
        #endregion
        #region Methods
        #region Init State Machine
        /// <summary>
        /// Runs before Start, so the cached references and all state objects exist before any event
        /// subscription is made.
        /// </summary>
        protected virtual void Awake()
        {
            CacheComponents();
            InitStates();
        }

        /// <summary>
        /// EnemyManager.Instance and AllyManager.Instance must exist when Awake runs. SetParty,
        /// IsTargetable and the targeting methods all use these cached references.
        /// </summary>
        public virtual void CacheComponents()
        {
            trans = heroComponents.HeroTransform;
            rigid2D = heroComponents.Rigid2D;
            heroStats = heroComponents.HeroStatsManager;
            heroSkillManager = heroComponents.HeroSkillManager;
            enemyManager = EnemyManager.Instance;
            allyManager = AllyManager.Instance;
        }


        public virtual void InitStates()
        {
            idleState = new HeroIdleState(heroComponents);
            moveState = new HeroMoveState(heroComponents);
            accostState = new HeroAccostState(heroComponents);
            castingState = new HeroCastingState(heroComponents);
            stunState = new HeroStunState(heroComponents);
            dieState = new HeroDieState();
            backwardState = new HeroBackwardState(heroComponents, accostState);
            victoryState = new HeroVictoryState();
            //Go to idle state on spawn            
            ToIdleState();
        }

        /// <summary>
        /// anim and animationState are assigned only here, so SetAnimation, UpdateSkeletonData and
        /// SetAnimationState cannot be used before Start.
        /// </summary>
        protected virtual void Start()
        {
            anim = heroComponents.SkeletonAnimation;
            animationState = anim.AnimationState;
            // Listen to gameplay events
            GameplayManager.Instance.gameEvent += GameplayEventCallback;
            // Listen to enemy changed event
            if (isAlly)
            {
                EnemyManager.enemyUpdated += OnEnemyChangeCallback;
                // In ARAM_Campaign the hero fights automatically from the start and picks a target
                // immediately, without waiting for a roster change.
                if (GameplayManager.GameMode == GameMode.ARAM_Campaign)
                {
                    isAutoMode = true;
                    OnEnemyChangeCallback();
                }
            }
            // Listen to allies changed event
            else
            {
                AllyManager.allyUpdated += OnAllyChangeCallback;
                if (GameplayManager.GameMode == GameMode.ARAM_Campaign)
                {
                    isAutoMode = true;
                    OnAllyChangeCallback();
                }
            }
        }
        #endregion
        #region Behaviours
        protected virtual void Update()
        {
            currentState.Update();
        }

        public void OnEnemyChangeCallback()
        {
            // The target is recomputed first, so the state's reaction sees the new
            // accostState.targetToAccost.
            FindTargetToAttack();
            currentState.OnEnemyChanged();
        }

        public void OnAllyChangeCallback()
        {
            FindTargetToAttack();
            currentState.OnAllyChanged();
        }

        /// <summary>
        /// Gameplay events are passed to the state unfiltered; the controller itself ignores them.
        /// </summary>
        protected void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            currentState.GameplayEventCallback(receivedEvent);
        }
        #endregion

        #region State Behaviours
        /// <summary>
        /// Set physical layer of the character and its skills
        /// </summary>
        /// <param name="isAlly"></param>
        void CharacterLayerSetter(bool isAlly)
        {
            heroComponents.CharacterLayerSetter.SetRightLayer(isAlly);
            heroSkillManager.SetSkillAffacterLayer(isAlly);
        }

        /// <summary>
        /// Set Health Bar Color type, Enable Health bar
        /// </summary>
        /// <param name="isAlly"></param>
        void HealthBarColorSetter(bool isAlly)
        {
            heroComponents.GetHealthBar(isAlly);
        }

        /// <summary>
        /// Sets playback speed by animation type and replaces whatever plays on track 0. Attack
        /// uses AttackSpeed (1.5 plays 50% faster), Movement uses MoveSpeedRate, and None resets to
        /// 1. The timeScale stays until the next call. Returns the TrackEntry so callers can hook
        /// its events or timing.
        /// </summary>
        public virtual TrackEntry SetAnimation(string animationName, AnimationType animationType = AnimationType.None, bool isLoop = false)
        {
            switch (animationType)
            {
                case AnimationType.None:
                    anim.timeScale = 1;
                    break;
                case AnimationType.Attack:
                    anim.timeScale = heroStats.AttackSpeed;
                    break;
                case AnimationType.Movement:
                    anim.timeScale = heroStats.MoveSpeedRate;
                    break;
            }
            // Return reference to animation state
            return animationState.SetAnimation(0, animationName, isLoop);
        }

        /// <summary>
        /// Swaps skeleton data at runtime. The state is cleared, the asset replaced and the
        /// component reinitialised with overwrite. animationState must then be re-read, because
        /// Initialize builds a new AnimationState and the old reference would no longer drive this
        /// skeleton.
        /// </summary>
        public virtual void UpdateSkeletonData(SkeletonDataAsset dataAsset)
        {
            anim.ClearState();
            anim.skeletonDataAsset = dataAsset;
            anim.Initialize(true);
            animationState = anim.AnimationState;
        }

        /// <summary>
        /// Disabling the SkeletonAnimation component stops the skeleton from advancing. Freeze uses
        /// this to hold the pose; victory, unfreeze and death re-enable it first.
        /// </summary>
        public virtual void SetAnimationState(bool isEnabled)
        {
            anim.enabled = isEnabled;
        }
        /// <summary>
        /// Used for finish casting hero's skill
        /// </summary>
        /// <param name="keepAtkChance"></param>
        public virtual void OnFinishCastingSkill(int keepAtkChance)
        {
            currentState.OnFinishCastASkill(keepAtkChance);
        }

        /// <summary>
        /// A spine's animation event that hero done his attack animation
        /// </summary>
        /// <param name="keepAttackChance"></param>
        public virtual void OnDoneCastSomeSkill(int keepAttackChance)
        {
            // The casting skill is cleared and the hero stopped first. The next step is then
            // chosen in priority order: resume held manual movement, cast a queued skill, continue
            // the automatic fight, otherwise idle.
            heroSkillManager.CurrentCastingSkill = null;
            StopMoving();

            // player is moving, get back to moving
            if (inputState != MoveInputState.None && selectedInHandle)
            {
                // Held movement input counts only for the hero selected in the handle, and it
                // takes priority over queued skills and auto mode.
                FlipAndMoveWithInput();
                ToMoveState();
                return;
            }

            // continue casting next skill
            if (heroSkillManager.TheNextCastingSkill)
            {
                // A skill queued during the previous cast is cast right away.
                heroSkillManager.CastSelectedSkill();
                return;
            }

            // Auto mode with no targetable opponents falls through to idle.
            if (isAutoMode && GetTargetableOpponentCount() > 0)
            {
                // The hero backs off for a random 0.1 to 0.7 s when accostState reports it is too
                // close, or when the IsGetRandomResult roll with keepAttackChance returns false.
                if (accostState.IsTooNearToTarget() || !CommonStaticFields.IsGetRandomResult(keepAttackChance))
                {
                    float backwardTime = UnityEngine.Random.Range(0.1f, 0.7f);
                    backwardState.BackwardAfterCastSomeSkill(backwardTime);
                    return;
                }

                // The silence lock is passed along; a null result skips to idle below.
                HeroSkill currentSkill = heroSkillManager.SelectSkillToCast(heroStats.IsSkillLocked);
                if (currentSkill != null)
                {
                    // Not near enough to attack
                    if (!accostState.IsTargetInAttackRange())
                    {
                        // Out of range: switch to accost with AccostTime 2 and loop the Move
                        // animation.
                        ToAccostState(2f);
                        SetAnimation("Move", AnimationType.Movement, true);
                    }
                    else
                    {
                        heroSkillManager.CastSelectedSkill();
                    }
                    return;
                }
            }

            // Reached in manual mode, with no targetable opponents, or when no skill was selected;
            // the hero idles for 0.5 s.
            ToIdleState(0.5f);
            SetAnimation("Idle", AnimationType.None, true);
        }

        public void StopMoving()
        {
            // Goes through the DirectionSpeed setter, so both velocity components become zero.
            DirectionSpeed = 0;
        }

        /// <summary>
        /// Lets the current state perform its own idle transition. ToManualMode instead sets
        /// idleState directly and also stops movement.
        /// </summary>
        public void SetAsManualMode()
        {
            isAutoMode = false;
            currentState.ToIdleState();
        }

        public void SelectSkillToCast()
        {
            heroSkillManager.SelectSkillToCast(heroStats.IsSkillLocked);
        }

        public void ChangeControlMode()
        {
            isAutoMode = !isAutoMode;
            if (!isAutoMode)
            {
                // Switching to manual drops the queued skill so a pending automatic choice is not
                // cast afterwards.
                heroSkillManager.TheNextCastingSkill = null;
                currentState.OnActivateManualMode();
            }
            else
            {
                currentState.OnActivateAutoMode();
            }
        }

        /// <summary>
        /// Coroutine for a pull. Hard CC is applied, then the hero moves toward desPosition at
        /// pull.speed and stops deltaX short on the side it came from, then snaps there. Example: x
        /// = 10, desPosition.x = 2, deltaX = 1 gives velocity -speed and targetX = 3, so frames
        /// pass while x &gt; 3, then x is set to 3. At x equal to desPosition.x both signs are +1,
        /// so the hero moves right to desPosition.x + deltaX.
        /// </summary>
        public IEnumerator GetPullEffect(SPullEffect pull)
        {
            GetHardCC();
            DirectionAbsSpeed = Mathf.Sign(pull.desPosition.x - trans.position.x) * pull.speed;
            var offsetPulledX = Mathf.Sign(trans.position.x - pull.desPosition.x) * pull.deltaX;
            float targetX = pull.desPosition.x + offsetPulledX;
            // The wait loop runs until x crosses targetX in the direction of motion set above.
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

            trans.position = new Vector3(targetX, trans.position.y, trans.position.z);
            StopMoving();
        }

        /// <summary>
        /// Coroutine that pushes the hero away from pushPoint, slowing linearly from speed to 0
        /// over pushTime. Every frame sets the absolute speed through DirectionAbsSpeed, so the
        /// applied velocity is pushSign * v, independent of MoveSpeed. Example: speed 4
        /// and pushTime 0.5 give acceleration -8, and v = 2 at t = 0.25.
        /// </summary>
        public IEnumerator GetPushEffect(SPushEffect pushStruct)
        {
            float acceleration = -pushStruct.speed / pushStruct.pushTime;
            float t = 0;
            float v = 0;
            // At x equal to pushPoint.x, Mathf.Sign returns 1 and the push goes right.
            float pushSign = Mathf.Sign(trans.position.x - pushStruct.pushPoint.x);
            DirectionAbsSpeed = pushSign * pushStruct.speed;
            while (t < pushStruct.pushTime)
            {
                yield return null;
                t += Time.deltaTime;
                v = pushStruct.speed + acceleration * t;
                DirectionAbsSpeed = pushSign * v;
            }

            StopMoving();
        }

        /// <summary>
        /// Coroutine that lifts only the skeleton model in a vertical arc while the root and
        /// rigidbody stay in place. Acceleration -2·v0/duration brings y back to 0 at duration,
        /// with a peak of v0·duration/4 halfway. Example: v0 = 4 and duration 1 give y = 4t − 4t²,
        /// which reaches 1 at t = 0.5.
        /// </summary>
        public IEnumerator GetKnockEffect(SKnockEffect knockStruct)
        {
            Transform modelTransform = heroComponents.SkeletonAnimation.transform;
            var v0 = knockStruct.v0;
            float acceleration = -v0 * 2 / knockStruct.duration;
            float knockTime = 0;
            var y = 0f;
            while (knockTime < knockStruct.duration)
            {
                yield return null;
                knockTime += Time.deltaTime;
                y = v0 * knockTime + acceleration / 2 * knockTime * knockTime;
                modelTransform.localPosition = new Vector3(modelTransform.localPosition.x, y, modelTransform.localPosition.z);
            }

            // Resets x and z as well, placing the model at its parent's origin.
            modelTransform.localPosition = Vector3.zero;
        }
        #endregion
        #region State Changes
        /// <summary>
        /// Queries the opposing side's manager by this hero's x position.
        /// </summary>
        public Transform GetNearestTargetableOpponent()
        {
            return isAlly ? enemyManager.GetTheNearstTargetableArmy(trans.position.x) :
                          allyManager.GetTheNearstTargetableArmy(trans.position.x);
        }

        public void ToMoveState()
        {
            currentState = moveState;
            SetAnimation("Move", AnimationType.Movement, true);
        }

        /// <summary>
        /// Only the state and its idle duration change; callers play the Idle animation themselves
        /// when needed.
        /// </summary>
        public virtual void ToIdleState(float idleTime = 0.5f)
        {
            currentState = idleState;
            idleState.IdleTime = idleTime;
        }

        /// <summary>
        /// The skill stays the manager's current casting skill until OnDoneCastSomeSkill or
        /// ForceToIdleState clears it.
        /// </summary>
        public void ToCastingState(HeroSkill castingSkill)
        {
            currentState = castingState;
            heroSkillManager.CurrentCastingSkill = castingSkill;
            StopMoving();
        }

        public void ToStunState()
        {
            currentState = stunState;
        }

        public void ToAccostState(float accostTime = 2f)
        {
            currentState = accostState;
            accostState.AccostTime = accostTime;
        }

        public void ToDieState()
        {
            currentState = dieState;
        }

        public void ToBackwardState()
        {
            currentState = backwardState;
        }

        /// <summary>
        /// Re-enables the skeleton before playing the looping Victory animation, so a frozen hero
        /// still plays it.
        /// </summary>
        public void ToVictoryState()
        {
            //Enable animation state
            SetAnimationState(true);

            currentState = victoryState;
            SetAnimation("Victory", AnimationType.None, true);
        }

        /// <summary>
        /// Sets idleState directly with the default 0.5 s and halts velocity.
        /// </summary>
        public void ToManualMode()
        {
            isAutoMode = false;
            ToIdleState();
            StopMoving();
        }

        public void ToAutoMode()
        {
            isAutoMode = true;
            // When IsCastingTheNextSkill returns true, only the flag changes. Otherwise a target
            // and skill are chosen and the hero approaches with the Move animation.
            if (!heroSkillManager.IsCastingTheNextSkill())
            {
                FindTargetToAttack();
                ToAccostState();
                SetAnimation("Move", AnimationType.Movement, true);
            }
        }

        /// <summary>
        /// Lock or unlock skills while silenced
        /// </summary>
        /// <param name="effectActivation"></param>
        public void GetSilent(bool effectActivation)
        {
            // The lock is stored on the stats so later SelectSkillToCast calls receive it; then
            // the state and the skill manager react.
            heroStats.IsSkillLocked = effectActivation;
            currentState.GetSilent(effectActivation);
            heroSkillManager.SetSkillSilentStatus(effectActivation);
        }

        /// <summary>
        /// The reaction to hard CC is left entirely to the current state.
        /// </summary>
        public void GetHardCC(EffectType effectType = EffectType.Stun)
        {
            currentState.GetHardCC(effectType);
        }

        public void UnGetHardCC(EffectType effectType = EffectType.Stun)
        {
            currentState.UnGetHardCC(effectType);
        }
        #endregion
        #region Inputs
        public void OnPointerDownSkill(int skillID)
        {
            currentState.OnPointerDownSkill(skillID);
        }

        public void OnJoystickMove(float directionX)
        {
            // Any directionX that is not negative, including 0, counts as right.
            inputState = directionX < 0 ? MoveInputState.Left : MoveInputState.Right;
            currentState.OnJoystickMove(directionX);
        }

        public void OnJoystickTouchUp()
        {
            inputState = MoveInputState.None;
            currentState.OnJoystickTouchUp();
        }

        public void OnJoystickTouchDown()
        {
            // Leaves inputState unchanged; only OnJoystickMove sets a direction.
            currentState.OnJoystickTouchDown();
        }


        public void OnPointerDownRight()
        {
            inputState = MoveInputState.Right;
            currentState.OnPointerDownRight();
        }

        public void OnPointerUpRight()
        {
            inputState = MoveInputState.None;
            currentState.OnPointerUpRight();
        }

        public void OnPointerDownLeft()
        {
            inputState = MoveInputState.Left;
            currentState.OnPointerDownLeft();
        }

        public void OnPointerUpLeft()
        {
            inputState = MoveInputState.None;
            currentState.OnPointerUpLeft();
        }

        /// <summary>
        /// Flip hero's rotation if current input is left or right (no move)
        /// </summary>
        public void FlipRotationWithInput()
        {
            // Changes only the sign of the x scale, keeping its size and forcing z to 1. None
            // leaves the facing as it is.
            switch (inputState)
            {
                case MoveInputState.None:
                    break;
                case MoveInputState.Left:
                    trans.localScale = new Vector3(-Mathf.Abs(trans.localScale.x), trans.localScale.y, 1);
                    break;
                case MoveInputState.Right:
                    trans.localScale = new Vector3(Mathf.Abs(trans.localScale.x), trans.localScale.y, 1);
                    break;
            }
        }

        /// <summary>
        /// Flip and, move hero with inputState (None, Left, Right)
        /// </summary>
        public void FlipAndMoveWithInput()
        {
            // Left and Right set velocity to −MoveSpeed or +MoveSpeed and face that way. None
            // stops horizontal movement without changing facing.
            switch (inputState)
            {
                case MoveInputState.None:
                    DirectionSpeed = 0;
                    break;
                case MoveInputState.Left:
                    DirectionSpeed = -1;
                    trans.localScale = new Vector3(-Mathf.Abs(trans.localScale.x), trans.localScale.y, 1);
                    break;
                case MoveInputState.Right:
                    DirectionSpeed = 1;
                    trans.localScale = new Vector3(Mathf.Abs(trans.localScale.x), trans.localScale.y, 1);
                    break;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Find the nearest targetable opponent and select a skill to cast
        /// </summary>
        [ContextMenu("Find Target To Attack")]
        public void FindTargetToAttack()
        {
            // Allies hunt enemies and enemies hunt allies.
            if (isAlly)
            {
                FindEnemyToAttack();
            }
            else
            {
                FindAllyToAttack();
            }
        }

        public void FindEnemyToAttack()
        {
            // With no targetable enemies, the previous target and state are left untouched.
            if (GetTargetableOpponentCount() == 0)
            {
                return;
            }

            // A null result sends the state to idle; otherwise a skill is pre-selected for the new
            // target.
            accostState.targetToAccost = enemyManager.GetTheNearstTargetableArmy(trans.position.x);
            if (accostState.targetToAccost == null)
            {
                currentState.ToIdleState();
            }
            else
            {
                heroSkillManager.SelectSkillToCast(heroStats.IsSkillLocked);
            }
        }

        public void FindAllyToAttack()
        {
            // There is no count check here; a null nearest ally sends the state to idle.
            accostState.targetToAccost = allyManager.GetTheNearstTargetableArmy(trans.position.x);
            if (accostState.targetToAccost == null)
            {
                currentState.ToIdleState();
            }
            else
            {
                heroSkillManager.SelectSkillToCast(heroStats.IsSkillLocked);
            }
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

        public void CharacterDie(ICharacterObject ico)
        {
            // The argument is ignored; this hero is removed from its own side's rosters.
            RemoveUnitOnDead();
        }

        /// <summary>
        /// Register the hero to its party, set its layer and health bar
        /// </summary>
        /// <param name="isAlly">True if is Ally</param>
        public void SetParty(bool isAlly)
        {
            // Must run after Awake, since the managers and skill manager it uses are cached there.
            this.isAlly = isAlly;
            if (isAlly)
            {
                // The hero is registered both as a hero and as an army unit; RemoveUnitOnDead
                // undoes both.
                allyManager.AddHero(this);
                allyManager.AddArmy(this);
            }
            else
            {
                enemyManager.AddHero(this);
                enemyManager.AddArmy(this);
            }

            // Set Character Layer
            this.CharacterLayerSetter(isAlly);
            // Layers are set first, then the health bar; boss types get no bar (see
            // HeroComponents.GetHealthBar).
            this.HealthBarColorSetter(isAlly);
        }

        public int GetTargetableOpponentCount()
        {
            return isAlly ? enemyManager.GetTargetableEnemyCount() : allyManager.GetTargetableAllyCount();
        }
        #endregion
        #region HardCC

        /// <summary>
        /// Stun, freeze and charm all stop the hero and use stunState. Stun loops the Stun
        /// animation, freeze pauses the skeleton, and charm loops Victory.
        /// </summary>
        public void GetStunned()
        {
            StopMoving();
            ToStunState();
            SetAnimation("Stun", AnimationType.None, true);
        }

        public void GetUnstunned()
        {
            ToIdleState();
            SetAnimation("Idle", AnimationType.None, true);
            // Enemy heroes always resume automatic fighting; allies resume only when in auto mode.
            if ((isAlly && isAutoMode) || !isAlly)
            {
                currentState.OnActivateAutoMode();
            }
        }

        public void GetFreeze()
        {
            StopMoving();
            ToStunState();
            // Freezing pauses the skeleton instead of playing an animation, and UnGetFreeze
            // re-enables it.
            SetAnimationState(false);
        }

        public void UnGetFreeze()
        {
            //Resume animation
            SetAnimationState(true);
            // The skeleton was resumed just above, so this Idle animation actually plays.
            ToIdleState(0.5f);
            SetAnimation("Idle", AnimationType.None, true);
            if ((isAlly && isAutoMode) || !isAlly)
            {
                currentState.OnActivateAutoMode();
            }
        }

        public void GetCharm()
        {
            StopMoving();
            ToStunState();
            SetAnimation("Victory", AnimationType.None, true);
        }

        public void UnGetCharm()
        {
            ToIdleState(0.5f);
            SetAnimation("Idle", AnimationType.None, true);
            if ((isAlly && isAutoMode) || !isAlly)
            {
                currentState.OnActivateAutoMode();
            }
        }
        #endregion
        #region Unit Die

        private void PlayDieSound()
        {
            SoundManager.PlaySound(audio_Die);
        }

        private void StopListenningEvents()
        {
            // Both roster handlers are removed regardless of side; removing a handler that was
            // never added leaves the delegate unchanged.
            EnemyManager.enemyUpdated -= OnEnemyChangeCallback;
            AllyManager.allyUpdated -= OnAllyChangeCallback;
            GameplayManager.Instance.gameEvent -= GameplayEventCallback;
        }

        [ContextMenu("Die")]
        public virtual void Die()
        {
            // No death handling once the game is over.
            if (GameplayManager.isGameOver)
            {
                return;
            }
            // The hero is made untargetable first, which broadcasts the change. It then
            // unsubscribes, so no roster or gameplay callbacks reach the dying hero.
            IsTargetable = false;
            StopListenningEvents();
            //Enable animation state
            SetAnimationState(true);
            // The skeleton was re-enabled just above, so it advances again even if the hero was
            // frozen.
            currentState.Die();
            //Call event
            RemoveUnitOnDead();
            //PushEvent
            OnDieAction?.Invoke();
            // Timeline: the fade starts at 2 s, alpha reaches 0 at 3 s, and the object is
            // destroyed at 4 s.
            DoFadeOnDead();
            //Destroy character
            Destroy(gameObject, 4f);
            //Play sound
            SoundManager.PlaySound(audio_Die);
        }

        protected virtual void DoFadeOnDead()
        {
            // Tweens an int from 255 to 0 over 1 s after a 2 s delay. Each step writes it as the
            // alpha of an otherwise opaque-white skeleton colour.
            DOTween.To(() => 255, (x) => anim.skeleton.SetColor(new Color32(255, 255, 255, (byte)x)), 0, 1f).SetDelay(2f);
        }

        private void RemoveUnitOnDead()
        {
            // Removes the hero from both the army list and the hero list of its side; the hero
            // list removal also takes heroId.
            if (isAlly)
            {
                allyManager.RemoveDeadArmy(this);
                allyManager.RemoveDeadHero(this, heroId);
            }
            else
            {
                enemyManager.RemoveDeadArmy(this);
                enemyManager.RemoveDeadHero(this, heroId);
            }
        }

        [ContextMenu("Log state")]
        public void LogState()
        {
            Debug.Log(currentState);
        }


        [ContextMenu("ChangeTargetableStatus")]
        public void ChangeTargetableStatus()
        {
            // Goes through the property so the change is broadcast.
            IsTargetable = !isTargetable;
        }

        [ContextMenu("To Idle State")]
        public void ForceToIdleState()
        {
            // Also clears the casting skill, so the next decision starts without one.
            currentState.ToIdleState();
            heroSkillManager.CurrentCastingSkill = null;
        }
        #endregion
        #endregion
    }
}
