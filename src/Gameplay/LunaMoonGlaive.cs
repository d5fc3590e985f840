/*
 * Timed self-buff that makes the normal ranged attack's bullets pierce and switches the hero's
 * skin while the buff lasts. The cast animation drives it through Spine events: event "1" applies
 * the buff and schedules its removal after buffDuration, and event "2" finishes the cast. The buff
 * duration and the cooldown are both read from per-level configs.
 */
using UnityEngine;
using Spine;

namespace Gameplay
{
    public class LunaMoonGlaive : HeroSkill
    {
        public LunaMoonGlaive() { } // Constructor mặc định

        [SerializeField]
        LunaNormalRangeAttack normalRangeAttack;

        [SerializeField]
        SingleValueConfig durationData;
        [SerializeField]
        SingleValueConfig cooldownData;
        [SerializeField]
        AudioSource mainSoundFx;

        /// <summary>
        /// The default of 5 seconds applies until GetSkillStatsOnLevel sets the level's duration.
        /// </summary>
        float buffDuration =5;



        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            buffDuration = durationData.GetIndexValue(level);
            // The cooldown is replaced directly from config for the level.
            cooldown = cooldownData.GetIndexValue(level);
        }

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

        public override void ActivateTheFirstAffecter()
        {
            // Piercing and skin "2" are applied together and removed together in
            // DeactiveBuffEffect.
            normalRangeAttack.IsPierceBullet = true;
            components.SkeletonAnimation.skeleton.SetSkin("2");
            SoundManager.PlaySound(mainSoundFx);
            // Casting again before this fires schedules another call, and the earlier one still
            // runs at its own time.
            Invoke("DeactiveBuffEffect", buffDuration);
        }

        void DeactiveBuffEffect()
        {
            // Restores skin "1" and non-piercing bullets.
            components.SkeletonAnimation.skeleton.SetSkin("1");
            normalRangeAttack.IsPierceBullet = false;
        }

        protected virtual void SetAnimation()
        {
            TrackEntry trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
            //-trackEntryにアニメーションイベントを登録すると、アニメーションイベントが渡される。
            trackEntry.Event += EntryAtk_Event;
        }

        /// <summary>
        /// Only the named events "1" and "2" act; any other event name is ignored.
        /// </summary>
        protected virtual void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    ActivateTheFirstAffecter();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
    }
}
