/*
 * Central holder of one character's parts. It exposes the stats, colliders, rigidbody, buff and
 * debuff managers, Spine skeleton, layer setter and effects, plus the health bar and head marks
 * shown above the character. On Awake, heroes and creeps subscribe to health changes so the bar
 * shows the health rate. GetHealthBar takes a bar for the given side and a marks bar from
 * GameplayEffector and makes both follow the character. On death, both are released and their
 * references cleared.
 */
using Spine.Unity;
using UnityEngine;

namespace Gameplay
{
    public class CharacterComponents : GeneralPoolMember
    {
        [SerializeField] protected Transform trans;

        [SerializeField] protected StatsManager statsManager;
        [SerializeField] protected BoxCollider2D mecanimBox;
        [SerializeField] protected BuffedManager buffedManager;
        [SerializeField] protected DebuffedManager debuffedManager;
        [SerializeField] protected Rigidbody2D rigid2D;

        [SerializeField] protected GameObject solidBox;

        [SerializeField] protected HealthBarPresentation healthBar;

        [SerializeField] protected OnHeadEffectMarks onHeadMarksBar;

        [SerializeField] protected SkeletonAnimation skeletonAnimation;
        [SerializeField] protected CharacterLayerSetter characterLayerSetter;
        [SerializeField] protected CharacterEffectManager characterEffectManager;

        [SerializeField] protected float healthBarHeight = 4.0f;

        [Header("Animation Time Scale"), Space(20f)] [SerializeField]
        protected float atkSpeedTimeScale = 1f;

        [SerializeField] protected float moveSpeedTimeScale = 1f;

        #region Properties
        public Transform Trans => trans;
        public BoxCollider2D MecanimBox => mecanimBox;
        public BuffedManager BuffedManager => buffedManager;

        public Rigidbody2D Rigid2D => rigid2D;

        public DebuffedManager DebuffedManager => debuffedManager;

        public GameObject SolidBox => solidBox;

        public HealthBarPresentation HealthBar => healthBar;

        public StatsManager StatsManager => statsManager;

        public OnHeadEffectMarks HeadMarksBar => onHeadMarksBar;

        public SkeletonAnimation SkeletonAnimation
        {
            get => skeletonAnimation;
            set => skeletonAnimation = value;
        }

        public CharacterLayerSetter CharacterLayerSetter
        {
            get => characterLayerSetter;
            set => characterLayerSetter = value;
        }

        public CharacterEffectManager CharacterEffectManager => characterEffectManager;
        #endregion

        protected virtual void Awake()
        {
            // Crystals get no health listener, so this class never refreshes their health bar.
            switch (statsManager.CharacterType)
            {
                case ECharacterType.Hero:
                case ECharacterType.Creep:
                    statsManager.AddHealthChangedListener(this.HandleOnHealthChanged);
                    break;
                case ECharacterType.Crystal:
                    break;
            }
        }

        protected virtual void HandleOnHealthChanged()
        {
            if (healthBar != null) healthBar.PresentHealthBar(statsManager.GetHealthRate());
        }

        protected virtual void HandleOnCharacterDie()
        {
            // Deactivating the solid box object and disabling the mecanim collider takes the dead
            // body out of contact.
            solidBox.SetActive(false);
            mecanimBox.enabled = false;
            
            if (healthBar != null)
            {
                healthBar.HideHealthBar();
                // The reference is cleared after hiding, so later health events stop at the null
                // check instead of redrawing the hidden bar.
                healthBar = null;
            }
            if (onHeadMarksBar != null)
            {
                // FreeHeadMarksBar releases the marks bar. Clearing the field also makes
                // HeadMarksBar return null, so BuffedManager's null checks skip it from then on.
                onHeadMarksBar.FreeHeadMarksBar();
                onHeadMarksBar = null;
            }
        }
        public virtual void GetHealthBar(bool isAlly)
        {
            // Either bar may come back null, and every use of them checks for null, so a character
            // can run without bars.
            healthBar = GameplayEffector.Instance.GetAvailableHealthBar(isAlly);
            if (healthBar != null) healthBar.SetTargetToFollow(trans, healthBarHeight, true);

            onHeadMarksBar = GameplayEffector.Instance.GetHeadMarksInstance();
            // The marks bar sits 0.6 above the health bar: with the default height of 4.0 it
            // follows at 4.6.
            if (onHeadMarksBar != null) onHeadMarksBar.FollowATarget(trans, healthBarHeight + 0.6f);
        }
    }
}
