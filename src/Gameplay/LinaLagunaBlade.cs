/*
 * Fires a damaging ultimate whose cast range comes from a per-level config. It plays the hero's
 * skill animation and a separate Spine effect animation together, and adds a sound to the base
 * affect activation. The effect object is initialised at start and hidden when the hero dies.
 */
using Spine;
using UnityEngine;

namespace Gameplay
{
    public class LinaLagunaBlade : HeroSkillDamage
    {
        public LinaLagunaBlade() { } // Constructor mặc định

        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        SingleValueConfig castRangeData;
        [Header("Effect Visual")]
        [SerializeField]
        private AudioSource asSoundFx;
        [SerializeField]
        private SpineEffectAnimationEventTrigger fxUlti;

        protected override void Start()
        {
            base.Start();
            // The effect is initialised once before any cast so that SetAnimation can play it
            // later.
            fxUlti.Init(false);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // Range is taken from the level config rather than a fixed field.
            horizontalRange = castRangeData.GetIndexValue(level);
        }

        /// <summary>
        /// The cooldown starts when the cast is triggered. In auto mode the hero turns to the
        /// target first.
        /// </summary>
        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
            {
                return;
            }
            if (controller.isAutoMode)
            {
                FlipRotationOnCast();
            }

            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }

        protected override void SetAnimation()
        {
            controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
            // Plays the effect's "animation" clip once, started at the same moment as the hero's
            // skill animation.
            fxUlti.SetAnimation(true, "animation", false);
        }

        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();
            SoundManager.PlaySound(asSoundFx);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            fxUlti.SetActive(false);
        }
    }
}
