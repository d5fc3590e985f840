/*
 * Ultimate that fires a long-range bullet after a darkened-screen wind-up. Every receiver on its
 * path takes damage, and the first one that is not a creep is also stunned, after which the bullet
 * is told it hit a hero. Animation events drive the cast: event one plays the preparation sound,
 * event two launches the bullet and plays the firing sound, and event three ends the cast. Range
 * bonuses lengthen the bullet's lifetime and reinitialize it.
 */
using UnityEngine;

namespace Gameplay
{
    public class SniperAssassinate : HeroSkillDamage
    {
        #region Important Params

        [Space(10f)] [SerializeField]
        protected float bulletSpeed = 30f;

        [SerializeField]
        protected float bulletLifeTime = 0.3f;

        [SerializeField]
        private SBadEffect stunEffect = new SBadEffect();

        [SerializeField]
        private SingleValueConfig stunData;

        [SerializeField]
        private SDarkScreenEffect darkEffect = new SDarkScreenEffect();

        [SerializeField]
        protected Transform firePosition;

        [SerializeField]
        private SniperUltimateBullet ultimateBullet;

        [SerializeField]
        private AudioSource asPrepare, asFire, asHit;
        #endregion

        #region Implementations

        public void GetRangeBonus(float rangeBonus)
        {
            horizontalRange += rangeBonus;
            // The lifetime covers the range at bullet speed plus a small margin: a range of 20 at
            // speed 30 gives about 0.687 seconds.
            bulletLifeTime = horizontalRange / bulletSpeed + 0.02f;
            ultimateBullet.Init(this, bulletSpeed, bulletLifeTime, controller.isAlly);
        }

        #endregion

        #region Override Methods
        public override void OnTriggerSkill()
        {
            if (!isReady)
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
            // The dark screen starts at trigger time, before any animation event fires.
            GameplayEffector.ShowDarkScreenEffect(darkEffect);
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
            SoundManager.PlaySound(asHit);
            // Creeps take damage but leave the bullet flying. Any other receiver is stunned, life
            // steal is settled and the bullet is told it hit a hero.
            if (affectReceiver.CharacterType != ECharacterType.Creep)
            {
                affectReceiver.GetBadEffect(stunEffect);
                OnFinishCausingDamage();
                ultimateBullet.ExploseOnHitHero();
            }

        }

        public override void ActivateTheFirstAffecter()
        {
            // The direction is the sign of the caster's horizontal scale, so the shot follows the
            // caster's facing.
            ultimateBullet.SetMoveFromPosition(firePosition.position, Mathf.Sign(trans.localScale.x));
        }

        public override void OnFinishCausingDamage()
        {
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0f;
            }
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.name)
            {
                case "1":
                    SoundManager.PlaySound(asPrepare);
                    break;
                case "2":
                    ActivateTheFirstAffecter();
                    SoundManager.PlaySound(asFire);
                    break;
                case "3":
                    OnFinishCastingSkill();
                    break;
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Puts the bullet back under this skill's transform on death.
            ultimateBullet.transform.SetParent(this.transform);
        }
        #endregion
    }
}
