/*
 * Projectile skill that damages its targets and lowers their magic resistance. Start detaches the
 * projectile, and ActivateTheFirstAffecter launches it from launchTransform in the facing
 * direction. AffectOnTarget applies the damage, the debuff and the melee hit effect itself,
 * without calling the base method. GetSkillStatsOnLevel fills in the debuff duration and value for
 * the level.
 */
using UnityEngine; 

namespace Gameplay
{
    public class ValentineGust : HeroSkillDamage
    {
        [SerializeField]
        private PairValueConfig magicResistDebuffData;
        [SerializeField]
        private SStatEffect magicResistEffect = new SStatEffect();
        [SerializeField]
        private float projectileSpeed;
        [SerializeField]
        private float projectileTimeLife = 3f;
        [SerializeField]
        private HorizontalMoveVelocity projectile;
        [SerializeField]
        private Transform launchTransform;


        protected override void Start()
        {
            base.Start();
            // Detached so the projectile travels in world space once launched.
            projectile.SetParent(null);
        }
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            magicResistEffect.duration = magicResistDebuffData.GetValueAndDurationStats(level).duration;
            // Value and duration come from the same per-level pair.
            magicResistEffect.value = magicResistDebuffData.GetValueAndDurationStats(level).value;
        }

        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
            {
                return;
            }

            if (controller.isAutoMode)
                FlipRotationOnCast();

            controller.ToCastingState(this);
            StartCooldown();
            SetAnimation();
            
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
 
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetDebuffs(magicResistEffect);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void ActivateTheFirstAffecter()
        {
            
            // Direction comes from the hero's x scale.
            projectile.SetMoveFromPosition(launchTransform.position, trans.localScale.x, projectileSpeed, projectileTimeLife);
            PlayMainSfxSound();
        }
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            projectile.SetParent(transform);
        }
    }
}
