/*
 * Instant lightning bolt. The cast shows a dark screen and plays the skill animation.
 * ActivateTheFirstAffecter places the bolt animation lightRange units in front of the caster,
 * flashes the lightning screen effect, shakes the screen and plays a sound. Each target reached
 * takes damage, a stun whose length comes from the level table, and the static field debuff.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace Gameplay
{
    public class ZeusLightningBolt : HeroSkillDamage
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField] SingleValueConfig stunData;

        [SerializeField] ZeusStaticField zeusStaticField;
        [Space(20)]
        [SerializeField]
        SBadEffect stunEffect = new SBadEffect();

        [SerializeField]
        SpineEffectAnimationEventTrigger spineLightningBolt;
        [Header("Effect Visual")]
        [SerializeField]
        float lightningDuration = 0.05f;
        /// <summary>
        /// Fixed distance from the caster to the bolt; this field is not serialized.
        /// </summary>
        float lightRange = 6f;
        [SerializeField]
        SDarkScreenEffect darkEffect;
        [SerializeField]
        AudioSource audio_Lightning;

        protected override void InitSkill()
        {
            base.InitSkill();

            // The bolt animation is set up with no source skill and is used only as a visual.
            spineLightningBolt.Init(null, false);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            stunEffect.duration = stunData.GetIndexValue(level);
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
                return;

            if (controller.isAutoMode)
                FlipRotationOnCast();

            controller.ToCastingState(this);
            SetAnimation();
            StartCooldown();
            // The dark screen starts together with the cast, before the bolt lands.
            GameplayEffector.ShowDarkScreenEffect(darkEffect);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetBadEffect(stunEffect);
            zeusStaticField.AffectOnTarget(affectReceiver);
            affectReceiver.ShowMeleeHitFx();
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // On death the bolt is attached to this object again.
            spineLightningBolt.SetParent(transform);
        }

        public override void ActivateTheFirstAffecter()
        {
            // For example, a caster at x = 2 facing left (negative x scale) gets the bolt at x =
            // -4, at the same height.
            spineLightningBolt.position = new Vector3(trans.position.x + Mathf.Sign(trans.localScale.x) * lightRange, trans.position.y, trans.position.z);
            spineLightningBolt.SetActive(true);
            spineLightningBolt.SetAnimation("animation", false);

            gameplayEffector.DoLightningEffect(lightningDuration);
            ShakeOnHit();
            SoundManager.PlaySound(audio_Lightning);
        }
    }
}
