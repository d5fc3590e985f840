/*
 * Runs a fire-breath skill that damages each target hit and applies a damage-reduction debuff. On
 * event "1" the detached effect is moved to a mouth point chosen by whether the elder dragon form
 * skill reports dragon form, then mirrored and played with sound. The affecter is enabled 0.3 s
 * later, and event "2" ends the cast.
 */
using UnityEngine;

namespace Gameplay
{
    public class DKBreatheFire : HeroSkillDamage
    {
        [Space(20f)]
        [SerializeField] private DKElderDragonForm dkUlti;

        [Header("Skill Database")]
        [SerializeField] private PairValueConfig minusDamageData;
        [Space(20f)]
        [SerializeField] private SStatEffect minusDamageEffect = new SStatEffect();

        [Header("Effect Visual")]
        [SerializeField] private Transform fx_Transform;
        [SerializeField] private ParticleSystem fx_Particle;
        [SerializeField] private Transform firePositionInHumanForm;
        [SerializeField] private Transform firePositionInHumanFormDragonForm;

        protected override void InitSkill()
        {
            base.InitSkill();
            // The effect is detached so it stays in world space after being placed; it is
            // reattached on death.
            fx_Transform.SetParent(null);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            minusDamageEffect.value = minusDamageData.GetValueAndDurationStats(level).value;
            minusDamageEffect.duration = minusDamageData.GetValueAndDurationStats(level).duration;
        }

        public override void OnTriggerSkill()
        {
            if (IsAvailable() == false) { return; }

            if (controller.isAutoMode) { FlipRotationOnCast(); }

            controller.ToCastingState(this);
            SetAnimation();

            StartCooldown();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetDebuffs(minusDamageEffect);
            affectReceiver.ShowMeleeHitFx();
        }

        #region Effect Visual
        private void ActivateEffectVision()
        {
            // The form is checked on every cast, so breath cast during dragon form starts from the
            // dragon mouth point.
            if (dkUlti.IsInDragonForm)
            {
                fx_Transform.position = firePositionInHumanFormDragonForm.position;
            }
            else
            {
                fx_Transform.position = firePositionInHumanForm.position;
            }

            // Copying the whole scale, sign included, flips the flame to the hero's facing.
            fx_Transform.localScale = trans.localScale;
            fx_Particle.Play();
            PlayMainSfxSound();

            // Invoke finds the method by its name string, so renaming ActivateTheFirstAffecter
            // would break this without a compile error. Hits start 0.3 s after the particles.
            Invoke("ActivateTheFirstAffecter", 0.3f);
        }
        #endregion
        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.data.name)
            {
                case "1":
                    ActivateEffectVision();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
                default:
                    break;
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Returns the detached effect under this skill when the hero dies.
            fx_Transform.SetParent(transform);
        }
    }
}
