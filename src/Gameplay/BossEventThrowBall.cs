/*
 * Boss projectile skill. Animation event "1" launches the detached bullet from the fire point in
 * the facing direction. ExploseOnHitBullet then hides it and moves the explosion effect and the
 * area affecter to where it stopped. Targets the affecter touches take the skill damage and a
 * freeze, and OnFinishCausingDamage switches the affecter off and applies lifesteal.
 */
using Spine;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Boss throw FIRE BALL
    /// </summary>
    public class BossEventThrowBall : HeroSkillDamage
    {
        [SerializeField]
        private Transform firePosition;
        [SerializeField]
        private ParticleSystem fxBallExplose;
        [SerializeField]
        private SkillAffectSender exploseAffacter;
        [SerializeField]
        private HorizontalMoveVelocity bullet;
        [Space(10)]
        [SerializeField]
        private SPushEffect pushEffect = new SPushEffect();

        [Header("Effect Visual")]
        [SerializeField]
        private float               ballSpeed = 5f;
        [SerializeField]
        protected float             timeLife = 0.35f;
        [SerializeField]
        protected SBadEffect        freezeEffect = new SBadEffect();

        protected override void InitSkill()
        {
            // Unparenting the bullet and the affecter keeps them in place in the world when the
            // boss moves or flips after the throw.
            base.InitSkill();
            bullet.SetParent(null);
            exploseAffacter.SetParent(null);
        }
        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
            {
                return;
            }
            // In manual mode the boss fires in whatever direction it already faces.
            if (controller.isAutoMode) //dont flip attack in manual mode
            {
                FlipRotationOnCast();
            }
            controller.ToCastingState(this);
            SetAnimation();

            StartCooldown();
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetBadEffect(freezeEffect);
            affectReceiver.ShowMeleeHitFx();
        }
        public override void OnFinishCausingDamage()
        {
            exploseAffacter.SetActive(false);
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }
        public void ActivateEffectVision()
        {
            pushEffect.pushPoint = trans.position;
            // The boss's x scale is passed so the bullet follows its facing.
            bullet.SetMoveFromPosition(firePosition.position, trans.localScale.x, ballSpeed, timeLife);
            SoundManager.PlaySound(mainSoundFx);
        }
        public void ExploseOnHitBullet()
        {
            bullet.SetActive(false);
            // The bullet position is read after hiding it, so both the explosion effect and the
            // affecter sit where the ball stopped.
            Vector3 ground = bullet.position;
            fxBallExplose.transform.position = ground;
            fxBallExplose.Play();

            exploseAffacter.transform.position = ground;
            exploseAffacter.SetActive(true);

            ShakeOnHit();
            // Stops the flight sound started in ActivateEffectVision.
            SoundManager.StopSound(mainSoundFx);
        }
        protected override void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.name)
            {
                case "1":
                    ActivateEffectVision();
                    break;
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }
    }
}
