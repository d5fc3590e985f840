/*
 * Runs a stun strike that damages and stuns each target hit. A cast enters the casting state,
 * plays the animation, starts the cooldown, darkens the screen and plays the sound. The tail
 * effect is tied to affecter activation, so it plays whenever the hit window opens.
 */
using UnityEngine;

namespace Gameplay
{
    public class DKDragonTail : HeroSkillDamage
    {
        [Space(30f), Header("Skill Database")]
        [SerializeField] private SingleValueConfig stunData;
        [Space(30f), SerializeField] private SBadEffect stunEffect = new SBadEffect();

        [Header("Effect Visual")]
        [SerializeField] private SDarkScreenEffect darkEffect = new SDarkScreenEffect();

        [SerializeField] private SpineEffectAnimationEventTrigger fx_dragonTail;

        protected override void Start()
        {
            base.Start();
            fx_dragonTail.Init(false);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            // Only the stun duration scales with level in this class.
            stunEffect.duration = stunData.GetIndexValue(level);
        }

        public override void OnTriggerSkill()
        {
            if (IsAvailable() == false) { return; }

            if (controller.isAutoMode) { FlipRotationOnCast(); }

            controller.ToCastingState(this);
            SetAnimation();

            StartCooldown();
            // The dark screen shows at cast time, after the cooldown has started.
            GameplayEffector.ShowDarkScreenEffect(darkEffect);

            PlayMainSfxSound();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetBadEffect(stunEffect);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void ActivateTheFirstAffecter()
        {
            // The effect plays first, then the base enables the affecter.
            fx_dragonTail.SetAnimation(true, "animation", false);
            base.ActivateTheFirstAffecter();
        }
    }
}
