/*
 * Boss punch whose damage is a share of the target's health rather than the skill's damage values.
 * Start hides the punch effect, and casting starts the cooldown and plays the skill animation with
 * the effect. Each hit target receives health-rate damage and a push away from where the boss
 * stood at cast time.
 */
using Spine;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Super Punch
    /// that punch cause damage by son health
    /// undie -> die
    /// </summary>
    public class BossEventLikePunch : HeroSkillDamage
    {
        [SerializeField]
        private SingleValueConfig   damageOnHealthRateData;
        [SerializeField]
        private SingleValueConfig   healthRateToKnockOutData;
        /// <summary>
        /// with hp lower than this - set to die
        /// </summary>
        private float               healthRateToDie = 0.1f;
        private float               damageOnHealthRate = 0.09f;
        [SerializeField]
        protected SPushEffect       pushEffect = new SPushEffect();

        [SerializeField]
        private SpineEffectAnimationEventTrigger fxPunch;

        protected override void Start()
        {
            base.Start();
            fxPunch.Init(false);
        }
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            damageOnHealthRate = damageOnHealthRateData.GetIndexValue(level);
            healthRateToDie = healthRateToKnockOutData.GetIndexValue(level);
        }
        /// <summary>
        /// Replaces the base setup: only the damage sources are set, and the cooldown is reduced
        /// once by the stat manager's cooldown-reduction stat.
        /// </summary>
        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }
        /// <summary>
        /// The empty body means stat changes never reach the base handling for this skill.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
        }
        public override void OnTriggerSkill()
        {
            if (!IsAvailable())
            {
                return;
            }
            FlipRotationOnCast();
            controller.ToCastingState(this);
            SetAnimation();

            StartCooldown();
        }
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            // With defaults 0.1 and 0.09, a target at 8% health gets a rate of 0.1 and one at 50%
            // gets 0.09.
            if(affectReceiver.GetHealthRate() <= healthRateToDie)
            {
                affectReceiver.GetDamageOnHealthRate(healthRateToDie);
            }
            else
            {
                affectReceiver.GetDamageOnHealthRate(damageOnHealthRate);
            }
            affectReceiver.GetPushed(pushEffect);
        }
        protected override void SetAnimation()
        {
            TrackEntry entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.None, false);

            entryAtk.Event += EntryAtk_Event;
            fxPunch.SetAnimation(true, "animation", false);
            // The push origin is fixed when the animation starts, not when the hit lands.
            pushEffect.pushPoint = trans.position;
        }
        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();
            PlayMainSfxSound();
        }
    }
}
