/*
 * Skill that drops a CloudHeart on the nearest target and applies a self-healing debuff on each
 * hit. Start initialises the cloud with this skill and the lightning settings. On activation,
 * FindTargetToFallTheSkill picks an opposing hero, else an opposing army unit, else a point ahead.
 * The stat-based damage is divided by lightningCount, because the cloud switches its trigger on
 * that many times per cast. Accumulated damage becomes life steal when the cloud reports the end
 * of damage.
 */
using UnityEngine;
using Gameplay.Valentine;

namespace Gameplay
{
    public class ValentineFlashLove : HeroSkillDamage
    {
        [SerializeField]
        private SingleValueConfig selfHealingDebuffDurationData;

        [SerializeField]
        private SStatEffect selfHealingDebuff = new SStatEffect();
        [SerializeField]
        private float cloudRadius = 10;

        [SerializeField]
        private CloudHeart cloudHeart;

        [SerializeField]
        private int lightningCount = 5;

        [SerializeField]
        private float delayLightning = 0.3f;

        protected override void Start()
        {
            base.Start();
            
            cloudHeart.Init(this, controller.isAlly, cloudRadius, lightningCount, delayLightning);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            selfHealingDebuff.duration = selfHealingDebuffDurationData.GetIndexValue(level);
        }

        /// <summary>
        /// A stat change only triggers a recompute when it matches the current damage type, or when
        /// it is a crit stat.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                    if (skillDamages.type == DamagesType.Physic)
                    {
                        // Starts from the raw level value, runs it through the stat manager, then
                        // splits it; e.g. 300 after stats with 5 lightning passes gives 60 per
                        // pass.
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                        skillDamages.value/= lightningCount;
                    }
                    break;
                case ECharacterStat.MagicDamages:
                    if (skillDamages.type == DamagesType.Magic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                        skillDamages.value /= lightningCount;
                    }
                    break;
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    // Crit changes go through GetCritDamageStruct without dividing the value
                    // again.
                    skillDamages = statManager.GetCritDamageStruct(skillDamages);
                    break;
                default:
                    break;
            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            base.AffectOnTarget(affectReceiver);
            affectReceiver.GetDebuffs(selfHealingDebuff);
        }

        public override void ActivateTheFirstAffecter()
        {
            cloudHeart.DoLightningAtPosition(FindTargetToFallTheSkill());
            PlayMainSfxSound();
        }

        public override void OnFinishCausingDamage()
        {
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }

        private Vector3 FindTargetToFallTheSkill()
        {
            Transform target = null;
            Vector3 pos = trans.position;

            // Allies search EnemyManager and enemies search AllyManager; heroes come before army
            // units.
            if (controller.isAlly)
            {
                target = EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);

                if (target != null)
                {
                    pos = target.position;
                }
                else
                {
                    target = EnemyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                    if (target != null)
                    {
                        pos = target.position;
                    }
                }
            }
            else
            {
                target = AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
                if (target != null)
                {
                    pos = target.position;
                }
                else
                {
                    target = AllyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                    if (target != null)
                    {
                        pos = target.position;
                    }
                }
            }

            // Falls back to a point 1.5 cloud radii ahead when nothing is found or the target is
            // beyond horizontalRange; e.g. radius 10 facing left puts the cloud 15 units left of
            // the hero, at the hero's height.
            if (target == null || Mathf.Abs(trans.position.x - pos.x) > horizontalRange)
            {
                pos = new Vector3(trans.position.x + Mathf.Sign(trans.localScale.x) * (cloudRadius * 1.5f), trans.position.y);
            }

            return pos;
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Hiding the cloud also pulls its hearts back under it.
            cloudHeart.HideCloud();
        }
    }
}
