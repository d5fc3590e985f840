/*
 * Lightning projectile skill. Casting plays the skill animation. ActivateTheFirstAffecter fires
 * lightBullet from firePosition, and ExploseOnHitBullet hides the bullet and plays an explosion
 * where it stopped. Each target hit takes skill damage plus the static field's magic resist
 * debuff. OnFinishCausingDamage hides the explosion, turns the total damage into life steal and
 * shakes the screen.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace Gameplay
{
    public class ZeusArcLightning : HeroSkillDamage
    {
        [Space(20)]
        [SerializeField] ZeusStaticField zeusStaticField;

        [Space(20)]
        [Header("Effect Visual")]
        [SerializeField]
        protected Transform firePosition;
        [SerializeField]
        protected float lightningSpeed = 5f;
        [SerializeField]
        protected float timeLife = 0.5f;
        [SerializeField]
        SpineEffectAnimationEventTrigger spineArcExplose;
        [SerializeField]
        HorizontalMoveVelocity lightBullet;
        [SerializeField]
        AudioSource audio_Lightning;

        protected override void Start()
        {
            base.Start();
            // The bullet and explosion are detached so they stay in world space once fired;
            // HandleOnCharacterDie attaches them again.
            lightBullet.SetParent(null);

            spineArcExplose.Init(null, false);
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
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            // The static field skill supplies the debuff, so its level decides the strength of the
            // debuff.
            zeusStaticField.AffectOnTarget(affectReceiver);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void OnFinishCausingDamage()
        {
            spineArcExplose.SetActive(false);
            // Life steal is applied only when damage was dealt, then the total is reset for the
            // next cast.
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
            ShakeOnHit();
        }

        public override void ActivateTheFirstAffecter()
        {
            // The caster's x scale is passed directly as the direction argument, together with the
            // speed and lifetime fields.
            lightBullet.SetMoveFromPosition(firePosition.position, trans.localScale.x, lightningSpeed, timeLife);
            SoundManager.PlaySound(audio_Lightning);
        }

        public void ExploseOnHitBullet()
        {
            lightBullet.SetActive(false);
            // The explosion is placed at the bullet's last position before it plays.
            spineArcExplose.position = lightBullet.transform.position;
            spineArcExplose.SetAnimation(true, "animation", false);
            ShakeOnHit();
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            lightBullet.SetParent(transform);
            spineArcExplose.SetParent(transform);
        }
    }
}
