/*
 * Thrown-dagger skill. The dagger mover is detached from the hero on Start and reattached on
 * death. Triggering checks readiness, flips toward the target in auto mode, casts and starts the
 * cooldown, and activation launches the daggers from the throw point in the facing direction. Each
 * receiver hit takes the skill damage, a level-scaled slow and a melee hit effect.
 */
using UnityEngine;

namespace Gameplay
{
    // skill2 PADagger
    public class PADagger : HeroSkillDamage
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        PairValueConfig slowEffectData;
        [SerializeField]
        HorizontalMoveVelocity daggers;
        [SerializeField]
        Transform throwPositions;
        [Space(20)]
        [SerializeField]
        SStatEffect slowEffect = new SStatEffect();
        [Header("Effect Visual")]
        [SerializeField]
        float daggerSpeed = 25;
        [SerializeField]
        float daggerTimelife = 0.5f;

        protected override void Start()
        {
            base.Start();
            daggers.SetParent(null);
        }
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            // Both fields come from the same pair-config entry for the level.
            this.slowEffect.duration = this.slowEffectData.GetValueAndDurationStats(level).duration; ;
            this.slowEffect.value = this.slowEffectData.GetValueAndDurationStats(level).value; ;

        }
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
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetDebuffs(slowEffect);
            affectReceiver.ShowMeleeHitFx();
        }

        public override void ActivateTheFirstAffecter()
        {
            // Mathf.Sign turns the x scale into 1 or -1, which sets the throw direction.
            daggers.SetMoveFromPosition(throwPositions.position, Mathf.Sign(trans.localScale.x), daggerSpeed, daggerTimelife);
        }
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Reparented so the detached daggers belong to the hero object again after death.
            daggers.SetParent(transform);
        }
    }
}
