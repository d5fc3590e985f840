/*
 * Central MonoBehaviour for a combat character. It finds its body, animation, skill, state and
 * stat components on the same GameObject and passes every Unity lifecycle call on to them in a
 * fixed order. Awake runs OnInitComponent on all five before any OnAwakeComponent, so by then
 * every component can reach the others through this character. Death comes from the stat
 * component's OnCharacterDead. Spawning sets up each component, attaches a health bar for the
 * character's side and turns on auto mode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Combat
{
    public class Character : MonoBehaviour, ICharacter
    {
        /// <summary>
        /// Shared by all characters and raised on every IsTargetable assignment; the empty delegate
        /// lets Invoke run with no subscribers.
        /// </summary>
        public static OnCharacterTargetableChanged OnCharacterTargetableChanged = delegate(ICharacter icharacter) { };
        public static OnBuildingTargetableChanged OnBuildingTargetableChanged = delegate(ICharacter icharacter) { };

        [SerializeField]
        protected ECharacterType characterType;
         
        [SerializeField]
        protected bool isAlly;

        [SerializeField]
        protected bool isAuto;

        protected Transform trans;
        
        protected BodyComponent bodyComponent;
        protected IAnimationComponent animationComponent; 
        protected ISkillComponent skillComponent;
        protected IStateComponent stateComponent;
        protected IStatComponent statComponent;

        protected bool isTargetable = true;

        /// <summary>
        /// Vertical offset handed to the health bar at spawn.
        /// </summary>
        [SerializeField] protected float healthBarOffsetY = 4f;
        

        public IAnimationComponent AnimationComponent
        {
            get
            {
                return animationComponent;
            }
            private set
            {
                animationComponent = value;
            }
        }

        public ISkillComponent SkillComponent
        {
            get
            {
                return skillComponent;
            }
            private set
            {
                skillComponent = value;
            }
        }

        public IStatComponent StatComponent
        {
            get
            {
                return statComponent;
            }
            private set
            {
                statComponent = value;
            }
        }

        public IStateComponent StateComponent
        {
            get
            {
                return stateComponent;
            }
            private set
            {
                stateComponent = value;
            }
        }

        public Transform Transform
        {
            get
            {
                return transform;
            }
        }

        public BodyComponent BodyComponent
        {
            get { return bodyComponent; }
        }

        public ECharacterType CharacterType
        {
            get { return characterType; }
        }

        public bool IsAlly
        {
            get
            {
                return isAlly;
            }
        }

        public virtual bool IsAuto
        {
            get
            {
                return isAuto;
            }

            set
            {
                isAuto = value;
            }
        }

        public virtual bool IsTargetable
        {
            get
            {
                return isTargetable;
            }

            // Raises the static event even when the value does not change.
            set
            {
                isTargetable = value;
                OnCharacterTargetableChanged.Invoke(this);
            }
        }

        protected virtual void Awake()
        {
            trans = transform;
            // Each component must be on this GameObject; if one is missing, the calls below throw.
            bodyComponent = GetComponent<BodyComponent>();
            animationComponent = GetComponent<IAnimationComponent>();
            skillComponent = GetComponent<ISkillComponent>();
            stateComponent = GetComponent<IStateComponent>();
            statComponent = GetComponent<IStatComponent>();

            bodyComponent.OnInitComponent(this);
            animationComponent.OnInitComponent(this);
            skillComponent.OnInitComponent(this);
            stateComponent.OnInitComponent(this);
            statComponent.OnInitComponent(this);

            // The body component has no awake hook; only the other four receive one.
            animationComponent.OnAwakeComponent();
            skillComponent.OnAwakeComponent();
            stateComponent.OnAwakeComponent();
            statComponent.OnAwakeComponent();

            // The stat component calls this when health reaches zero.
            statComponent.OnCharacterDead += OnCharacterDead;
        }

        protected virtual void OnCharacterDead()
        {
            // Stops being targetable first, which raises the static event, then tells the state
            // component, then disables the soft body so it no longer collides.
            IsTargetable = false;
            stateComponent.OnCharacterDead();
            bodyComponent.EnableSoftBody(false);
        }

        protected virtual void OnEnable()
        {
            animationComponent.OnEnableComponent();
            skillComponent.OnEnableComponent();
            stateComponent.OnEnableComponent();
            statComponent.OnEnableComponent();
        }

        protected virtual void Start()
        {
            animationComponent.OnStartComponent();
            skillComponent.OnStartComponent();
            stateComponent.OnStartComponent();
            statComponent.OnStartComponent();
        }

        protected virtual void Update()
        {
            float deltaTime = Time.deltaTime;
            animationComponent.OnUpdateComponent(deltaTime);
            skillComponent.OnUpdateComponent(deltaTime);
            stateComponent.OnUpdateComponent(deltaTime);
            statComponent.OnUpdateComponent(deltaTime);
        }

        protected virtual void OnDisable()
        {
            animationComponent.OnDisableComponent();
            skillComponent.OnDisableComponent();
            stateComponent.OnDisableComponent();
            statComponent.OnDisableComponent();
        }

        public virtual void SetParty(bool isAlly)
        {
            // Only stores the side. The body layer and health bar use it at OnCharacterSpawned, so
            // call this first.
            this.isAlly = isAlly;
        }

        public virtual void OnCharacterSpawned()
        {
            bodyComponent.OnCharacterSpawned();
            skillComponent.OnCharacterSpawned();
            statComponent.OnCharacterSpawned();
            stateComponent.OnCharacterSpawned();
            animationComponent.OnCharacterSpawned();

            // The health bar comes from the effector for this side and is bound to the character
            // with healthBarOffsetY.
            GameObject healthBar = GameplayEffector.Instance.GetHealthBar(isAlly);
            healthBar.GetComponent<HealthBarPresentation>().SetTarget(this, healthBarOffsetY);

            // Spawned characters always start in auto mode.
            IsAuto = true;
        }

        /// <summary>
        /// Stats go to the stat component and skill levels to the skill component.
        /// </summary>
        public virtual void GetCharacterData(CharacterBaseStats baseStats, List<int> skillLevel)
        {
            statComponent.GetBaseStats(baseStats);
            skillComponent.GetSkillLevel(skillLevel);
        }
    }
}
