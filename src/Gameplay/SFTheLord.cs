/*
 * Skill that applies a timed armor reduction to each receiver it reaches and deals no damage.
 * Level stats fill the debuff's value and duration, and activation plays the particle effect and
 * the sound.
 */
using UnityEngine;
using DG.Tweening;

namespace Gameplay
{
    public class SFTheLord : HeroSkillDamage
    {
        #region Important Params
        [SerializeField]
        private PairValueConfig minusArmorData;

        [SerializeField]
        private SStatEffect armorDebuffEffect = new SStatEffect();

        [SerializeField]
        private ParticleSystem fxSkill;
        
        #endregion

        #region Override Methods

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            armorDebuffEffect.value = minusArmorData.GetValueAndDurationStats(level).value;
            armorDebuffEffect.duration = minusArmorData.GetValueAndDurationStats(level).duration;
        }

        /// <summary>
        /// Overridden to skip building a damage struct, so only cooldown reduction applies.
        /// </summary>
        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        /// <summary>
        /// Left empty so that stat changes never rebuild damages this skill does not deal.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {

        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDebuffs(armorDebuffEffect);
        }

        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();

            fxSkill.Play();
            PlayMainSfxSound();
        }

        #endregion
    }
}
