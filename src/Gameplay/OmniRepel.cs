/*
 * Magic-resist buff skill. Casting resets isBuffed, enters the casting state, plays the animation
 * and starts the cooldown. Animation event "1" buffs the caster, enables the first sender, loops
 * the repel effect, plays its sound and schedules the effect to hide after the duration; event "2"
 * ends the cast. The sender then hands the same buff to at most one other receiver per cast,
 * because isBuffed blocks further receivers and the caster's own stat manager is skipped.
 */
using UnityEngine;
//skill4
// OmniRepel
namespace Gameplay
{
    public class OmniRepel : HeroSkill
    {
        [SerializeField]
        protected SingleValueConfig cooldownData;
        [SerializeField]
        protected SingleValueConfig durationData;
        [SerializeField]
        SpineEffectAnimationEventTrigger fx_Repel;

        float duration;
        [SerializeField]
        AudioSource mainSoundFx;
        [SerializeField]
        SStatEffect magicResistBuffs = new SStatEffect();
        bool isBuffed;
        protected override void Start()
        {
            base.Start();
            fx_Repel.Init(false);
        }
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            this.cooldown = this.cooldownData.GetIndexValue(level);
            this.duration = this.durationData.GetIndexValue(level);
            // Only the duration scales with level; the buff's value stays as serialized.
            this.magicResistBuffs.duration = this.duration;
        }

        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
            {
                return;
            }
            // Cleared each cast so one receiver can be buffed again.
            isBuffed = false;
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();

        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // The reference check skips the caster, who already got the buff in
            // ActivateTheFirstAffecter. Example: if two allies overlap the sender, only the first
            // one processed is buffed.
            if (isBuffed || statManager == (object)affectReceiver)
            {
                return;
            }
            affectReceiver.GetBuffs(magicResistBuffs);
            isBuffed = true;
        }
        public override void OnFinishCausingDamage()
        {
            DeactivateTheFirstAffecter();
        }
        public override void ActivateTheFirstAffecter()
        {
            statManager.GetBuffs(magicResistBuffs);
            affectSenders[0].SetActive(true);
            fx_Repel.SetAnimation(true, "animation", true);
            SoundManager.PlaySound(mainSoundFx);
            Invoke("DisableEffect", duration);
        }

        void DisableEffect()
        {
            fx_Repel.SetActive(false);
        }

        public override void SetAffacterLayer(bool isAlly)
        {
            base.SetAffacterLayer(!isAlly);
        }
        protected virtual void SetAnimation()
        {
            Spine.TrackEntry trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(this.skillNumber), AnimationType.Attack, false);
            trackEntry.Event += EntryAtk_Event;
        }

        protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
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
