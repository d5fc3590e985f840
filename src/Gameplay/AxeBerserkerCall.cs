/*
 * Runs an armor-swap skill that raises the caster's armor and lowers the armor of each target it
 * hits. Both effects take their value and duration per level from pair configs. The cast animation
 * drives the timing: event "1" applies the self buff, enables the affecter and plays the sound,
 * and event "2" finishes the cast.
 */
using UnityEngine;

namespace Gameplay
{
    public class AxeBerserkerCall : HeroSkill
    {
        [Space(30f), SerializeField, Header("Skill Database")] private SingleValueConfig cooldownData;
        [SerializeField] private PairValueConfig armorBuffData;
        [SerializeField] private PairValueConfig armorDebuffData;
        [Space(30f), Space(10f), SerializeField] private SStatEffect buffsArmor = new SStatEffect();
        [SerializeField] private SStatEffect debuffsArmor = new SStatEffect();

        [Space(10f), SerializeField, Header("Effect Visual")] private SpineEffectAnimationEventTrigger fxBerserker;
        [SerializeField] private float offsetFx = 4f;
        [SerializeField] private AudioSource asSoundEffect = new AudioSource();

        protected override void InitSkill()
        {
            base.InitSkill();
            fxBerserker.Init(false);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            // The raw cooldown for this level; InitStructDamages later replaces it with the
            // reduced value.
            cooldown = cooldownData.GetIndexValue(level);

            buffsArmor.value = armorBuffData.GetValueAndDurationStats(level).value;
            // Value and duration come from two lookups with the same level.
            buffsArmor.duration = armorBuffData.GetValueAndDurationStats(level).duration;

            debuffsArmor.value = armorDebuffData.GetValueAndDurationStats(level).value;
            debuffsArmor.duration = armorDebuffData.GetValueAndDurationStats(level).duration;
        }

        protected override void InitStructDamages()
        {
            // The stat manager's reduction is applied to whatever cooldown is stored at this
            // point.
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            if (IsAvailable() == false) { return; }

            if (controller.isAutoMode) { FlipRotationOnCast(); }

            controller.ToCastingState(this);
            SetAnimation();

            // The cooldown begins as soon as the cast starts.
            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Each target the affecter reaches gets the armor debuff.
            affectReceiver.GetDebuffs(debuffsArmor);
            affectReceiver.ShowMeleeHitFx();
        }

        #region Effect Visual
        private void ActivateEffectVisual()
        {
            TriggerSkillEffect();

            SoundManager.PlaySound(asSoundEffect);
        }

        private void TriggerSkillEffect()
        {
            fxBerserker.SetAnimation(true, "animation", false);
            ActivateTheFirstAffecter();

            // The self buff is applied once per event "1", whether or not any target is hit.
            statManager.GetBuffs(buffsArmor);
        }
        #endregion

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // On death the effect is placed back under this skill's transform.
            fxBerserker.SetParent(transform);
        }

        #region SPINE ANIMATION
        protected virtual void SetAnimation()
        {
            var trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, isLoop: false);
            // The handler is attached to the track entry of this cast's animation.
            trackEntry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    ActivateEffectVisual();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
