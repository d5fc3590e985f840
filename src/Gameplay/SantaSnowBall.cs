/*
 * Throws a snowball that travels forward, then explodes on hit to damage and push receivers
 * through a separate hit area. The bullet and the explosion area are unparented in InitSkill and
 * reattached on death. Animation event "1" launches the ball from firePosition. ExploseOnHitBullet
 * then hides the ball, plays the explosion effect at its last position and enables the hit area.
 * OnFinishCausingDamage disables that area and turns the damage dealt into life steal.
 */
using UnityEngine;

namespace Gameplay
{
    public class SantaSnowBall : HeroSkillDamage
    {
        #region Important Params
        [Space(10f)]
        [SerializeField] private SingleValueConfig pushDistanceData;
        
        [SerializeField] private SingleValueConfig rangeData;

        [SerializeField] private Transform firePosition;

        [SerializeField] private ParticleSystem fxBallExplose;

        [SerializeField] private SkillAffectSender exploseAffacter;

        [SerializeField] private HorizontalMoveVelocity bullet;

        [Space (10f)]
        [SerializeField] private SPushEffect pushEffect = new SPushEffect();
        #endregion

        #region Effect Visual
        [Header("Effect Visual")]
        [SerializeField] private float ballSpeed = 5f;

        [SerializeField] protected float timeLife = 0.35f;

        #endregion

        #region Inherit Methods

        protected override void InitSkill()
        {
            base.InitSkill();
            bullet.SetParent(null);
            exploseAffacter.SetParent(null);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            
            // Push and stun both last the time needed to cover the push distance at the push
            // speed: 3 units at speed 6 gives 0.5 seconds.
            var briefTime = pushDistanceData.GetIndexValue(level) / pushEffect.speed;
            pushEffect.stunDuration = briefTime;
            pushEffect.pushTime = briefTime;

            horizontalRange = rangeData.GetIndexValue(level);
            // The ball's lifetime is set so it travels exactly the range: a range of 5 at speed 5
            // lives 1 second.
            timeLife = horizontalRange / ballSpeed;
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


        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // Damage applies only while the bullet reports itself inactive, so contacts during
            // flight do nothing here and hits land once the explosion has replaced the ball.
            if (!bullet.IsActivation())
            {
                affectReceiver.GetDamaged(skillDamages);
                affectReceiver.GetPushed(pushEffect);
                affectReceiver.ShowMeleeHitFx();
            }
        }

        public override void OnFinishCausingDamage()
        {
            exploseAffacter.SetActive(false);
            if (totalCausedDamage > 0f)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0f;
            }
        }
        #endregion

        #region Visual methods
        public void ActivateEffectVision()
        {
            // The push starts from the caster's position at launch, not from the explosion point.
            pushEffect.pushPoint = trans.position;
            // The caster's horizontal scale is passed as the direction value.
            bullet.SetMoveFromPosition(firePosition.position, trans.localScale.x, ballSpeed, timeLife);
            SoundManager.PlaySound(mainSoundFx);
        }

        public void ExploseOnHitBullet()
        {
            bullet.SetActive(false);

            // The position is read after the bullet is hidden and is reused for both the effect
            // and the hit area, so the two line up.
            var saveBulletposition = bullet.position;

            fxBallExplose.transform.position = saveBulletposition;
            fxBallExplose.Play();

            exploseAffacter.transform.position = saveBulletposition;
            exploseAffacter.SetActive(true);
            
            ShakeOnHit();
            // Stops the travel sound started at launch.
            SoundManager.StopSound(mainSoundFx);
            
        }
        #endregion

        #region Special Methods

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.name)
            {
                case "1":
                    ActivateEffectVision();
                    break;
                // Event "2" ends the cast state while the ball keeps flying on its own.
                case "2":
                    OnFinishCastingSkill();
                    break;
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            bullet.SetParent(this.transform);
            exploseAffacter.SetParent(this.transform);
        }
        #endregion
    }
}
