/*
 * Runs a passive counterattack. AxeStatsManager calls OnAxeTakeDamage each time health drops, and
 * on a successful roll against chanceToCounter the skill enables its affecter and plays its
 * effect. Each target hit takes skillDamages. Damage reported back through ReportTakenDamage is
 * summed and turned into life steal when the affecter finishes.
 */
using UnityEngine;

namespace Gameplay
{
    public class AxeCounterHelix : HeroSkill
    {
        [Header("Skill Database")]
        [SerializeField] private SingleValueConfig counterChance;
        [SerializeField] private SingleValueConfig counterDamage;
        [SerializeField] private SSkillDamages skillDamages = new SSkillDamages();
        /// <summary>
        /// The inspector default is replaced by the per-level value in GetSkillStatsOnLevel.
        /// </summary>
        [SerializeField] private float chanceToCounter = 30f;
        /// <summary>
        /// Collects the damage dealt by one counter; it is reset after the life steal is applied.
        /// </summary>
        private float totalCausedDamage;

        [Header("Effect Visual")]
        [SerializeField] private SpineEffectAnimationEventTrigger fx_CounterHelix;

        protected override void InitSkill()
        {
            // Only the shared references are fetched here; base.InitSkill is not called.
            controller = components.HeroController;
            statManager = components.HeroStatsManager;
            trans = components.HeroTransform;
            skillManager = components.HeroSkillManager;
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            chanceToCounter = counterChance.GetIndexValue(level);
            skillDamages.value = counterDamage.GetIndexValue(level);
        }

        protected override void Start()
        {
            base.Start();
            SetAffacterLayer(controller.isAlly);

            fx_CounterHelix.Init(false);
        }

        protected override void InitStructDamages()
        {
            skillDamages.characterSource = statManager;
            skillDamages.skillSource = this;

            // The damage struct is built at once by reusing the magic-damage change handler.
            HandleOnStatsChanged(ECharacterStat.MagicDamages);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            if (statType == ECharacterStat.MagicDamages)
            {
                // The value is reset to the level's base before the struct goes through
                // GetSkillDamageStruct, so each recalculation starts from the config value instead
                // of the last result.
                skillDamages.value = counterDamage.GetIndexValue(skillLevel);
                skillDamages = statManager.GetSkillDamageStruct(skillDamages);
            }
        }

        public override void OnTriggerSkill()
        {
            // No availability check, casting state or cooldown is involved; the affecter and
            // effect start directly.
            ActivateTheFirstAffecter();
            fx_CounterHelix.SetAnimation(true, "animation", false);
        }

        public override bool IsAvailable()
        {
            // Availability depends only on isReady.
            return isReady;
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
        }

        public void OnAxeTakeDamage()
        {
            // A new roll is made for every instance of health loss.
            if (CommonStaticFields.IsGetRandom01Result(chanceToCounter))
            {
                OnTriggerSkill();
            }
        }

        public override void ReportTakenDamage(float value)
        {
            totalCausedDamage += value;
        }

        public override void OnFinishCausingDamage()
        {
            // Life steal is skipped when nothing was dealt.
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }

            DeactivateTheFirstAffecter();
        }
    }
}
