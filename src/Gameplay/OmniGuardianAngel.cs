/*
 * Ally buff skill. Triggering checks availability, enters the casting state, plays the skill
 * animation and starts the cooldown. Animation event "1" activates the affect sender, loops the
 * wing and light effects, plays the sound and schedules the effects to hide after the buff
 * duration; event "2" ends the cast. Each receiver the sender reaches gets an armor buff and a
 * regen buff lasting that duration, and the sender's layer is set with the party flag inverted.
 */
using UnityEngine;
// OmniGuardianAngle -skill3
namespace Gameplay
{
    public class OmniGuardianAngel : HeroSkill
    {
        [SerializeField]
        protected SingleValueConfig cooldownData;
        [SerializeField]
        protected SingleValueConfig durationData;
        [SerializeField]
        protected SingleValueConfig healRegenData;


        float duration;
        [SerializeField]
        SpineEffectAnimationEventTrigger fx_Wing;
        [SerializeField]
        SpineEffectAnimationEventTrigger fx_Light;
        [SerializeField]
        AudioSource mainSoundFx;

        [SerializeField]
        SStatEffect armorBuffs = new SStatEffect();

        [SerializeField]
        SStatEffect regenBuffs = new SStatEffect();
        protected override void Start()
        {
            base.Start();
            fx_Wing.Init(false);
            fx_Light.Init(false);
        }
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // InitStructDamages passes this level value through the stat manager's cooldown
            // reduction.
            this.cooldown = this.cooldownData.GetIndexValue(level);
            this.duration = this.durationData.GetIndexValue(level);
            // The armor buff's value is left as serialized; only its duration scales with level.
            this.armorBuffs.duration = this.durationData.GetIndexValue(level);
            this.regenBuffs.duration = this.durationData.GetIndexValue(level);
            this.regenBuffs.value = this.healRegenData.GetIndexValue(level);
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
            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBuffs(armorBuffs);
            affectReceiver.GetBuffs(regenBuffs);
        }
        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();
            fx_Wing.SetAnimation(true, "animation", true);
            fx_Light.SetAnimation(true, "animation", true);
            // The effects are turned off by timer instead of by an animation event, so their
            // lifetime follows the buff duration rather than the animation.
            Invoke("DisableFxBuff", duration);
            SoundManager.PlaySound(mainSoundFx);
        }

        void DisableFxBuff()
        {
            fx_Wing.SetActive(false);
            fx_Light.SetActive(false);
        }
        public override void OnFinishCausingDamage()
        {
            DeactivateTheFirstAffecter();
        }
        public override void SetAffacterLayer(bool isAlly)
        {
            // Inverting the flag gives the sender the layer the base method would pick for the
            // opposite party.
            base.SetAffacterLayer(!isAlly);
        }
        protected virtual void SetAnimation()
        {
            Spine.TrackEntry trackEntry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(this.skillNumber), AnimationType.Attack, false);
            // The handler is attached to this track entry only, so it receives this cast's
            // animation events.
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
