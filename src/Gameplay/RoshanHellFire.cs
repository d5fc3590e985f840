/*
 * A breath attack that deals its damage through the first affect sender. Triggering it enters
 * casting, starts the cooldown and plays the breath sound. OnBreathFire starts the fire effect and
 * activates the sender half a second later. The sender is switched off when damage ends, and the
 * effect stops when casting ends.
 */
using UnityEngine;

namespace Gameplay
{
    public class RoshanHellFire : HeroSkill
    {
        [Header("Effect Visual")]
        [SerializeField] private ParticleSystem fx_HellFire;
        [SerializeField] private AudioSource audio_Breath;

        [SerializeField] private SSkillDamages skillDamages = new SSkillDamages();

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;
            // The stat manager returns the filled struct, and that result replaces the local one.
            skillDamages = statManager.GetSkillDamageStruct(skillDamages);
        }
        public override void OnTriggerSkill()
        {
            controller.ToCastingState(this);
            StartCooldown();
            SoundManager.PlaySound(audio_Breath);
        }

        public override void OnFinishCastingSkill()
        {
            base.OnFinishCastingSkill();
            fx_HellFire.Stop();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
        }

        public override void ReportTakenDamage(float value) { }

        public void OnBreathFire()
        {
            fx_HellFire.Play();
            // Invoke finds the method by name, so this string must match ActivateTheFirstAffecter.
            Invoke("ActivateTheFirstAffecter", 0.5f);
        }

        public override void OnFinishCausingDamage()
        {
            DeactivateTheFirstAffecter();
        }
    }

}
