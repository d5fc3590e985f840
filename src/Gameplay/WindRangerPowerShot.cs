/*
 * Fires one projectile whose damage falls off with distance. ActivateTheFirstAffecter records the
 * hero's x and launches powerArrow from firePosition in the facing direction. AffectOnTarget
 * subtracts reduceDamageFator times the distance flown from the level damage, then applies stat
 * scaling.
 */
namespace Gameplay
{
    using UnityEngine;

    public class WindRangerPowerShot : HeroSkillDamage
    {
        [SerializeField] protected SingleValueConfig reduceDamageData;
        [SerializeField] private HorizontalMoveVelocity powerArrow;
        [SerializeField] private Transform firePosition;
        [Space(10.0f)] [SerializeField] private float bulletSpeed = 30.0f;
        [SerializeField] private float bulletLifeTime = 3.0f;

        private float startX;
        private float reduceDamageFator;

        protected override void Start()
        {
            base.Start();
            // Detached so the arrow flies in world space independently of the hero.
            powerArrow.SetParent(null);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            reduceDamageFator = reduceDamageData.GetIndexValue(level);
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
            // Distance is measured from the hero's x at launch: factor 2, 10 units flown and level
            // damage 100 leave 80 before stats.
            float distanceFly = Mathf.Abs(startX - powerArrow.position.x);
            float reduceDamage = reduceDamageFator * distanceFly;
            SSkillDamages damages;
            damages = new SSkillDamages();

            // Starting from skillDamages carries over its other fields; only value is recomputed.
            damages = skillDamages;
            damages.value = damageData.GetIndexValue(skillLevel) - reduceDamage;
            damages = statManager.GetSkillDamageStruct(damages);
            affectReceiver.GetDamaged(damages);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void ActivateTheFirstAffecter()
        {
            startX = trans.position.x;
            // Mathf.Sign turns the x scale into 1 or -1, and returns 1 for a scale of zero.
            powerArrow.SetMoveFromPosition(firePosition.position, Mathf.Sign(trans.localScale.x), bulletSpeed, bulletLifeTime);
            SoundManager.PlaySound(mainSoundFx);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            powerArrow.SetParent(transform);
        }
    }
}
