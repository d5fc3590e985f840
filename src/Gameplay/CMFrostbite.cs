/*
 * Stuns the nearest opposing hero, or else the nearest opposing army unit, for a time set by the
 * skill level, and deals no damage. Activation picks the target point, moves the detached frost
 * effect under it and plays it. Each hit applies only the stun. The effect stays outside the
 * hero's hierarchy until death, when it is reparented back.
 */
namespace Gameplay {
    using UnityEngine;
    using Common.Utilities;
    using GameConfigs;
    using DG.Tweening;

    public class CMFrostbite : HeroSkillDamage{

        [SerializeField]
        private SingleValueConfig freezeDurationData;

        [SerializeField]
        private SBadEffect stunEffect = new SBadEffect();

        [SerializeField]
        private ParticleDurationSetter fxFrostBite;
        [SerializeField]
        private AudioSource soundFx;


        protected override void Start()
        {
            base.Start();
            // Detached so the effect stays where it is played instead of following the hero. Its
            // duration and particle lifetime are set once here, from the stun duration held at
            // this point.
            fxFrostBite.transform.SetParent(null);
            fxFrostBite.SetDuration(stunEffect.duration);
            fxFrostBite.SetStartTimeLife(stunEffect.duration);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            stunEffect.duration = freezeDurationData.GetIndexValue(level);
        }

        /// <summary>
        /// Replaces the damage setup with cooldown reduction alone.
        /// </summary>
        protected override void InitStructDamages()
        {
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }



        /// <summary>
        /// Only cooldown reacts to stat changes. It is rebuilt from config before the reduction, so
        /// reductions do not stack.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.Cooldown:
                    cooldown = cooldownData.GetIndexValue(skillLevel);
                    cooldown = statManager.GetCooldownRedutionStat(cooldown);
                    break;

            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetBadEffect(stunEffect);
        }

        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();
            Vector3 spawnPos = FindTargetToFallTheSkill();
            // Uses the target's x but the caster's height minus half a unit, on z 0.
            fxFrostBite.position = new Vector3(spawnPos.x, trans.position.y - 0.5f, 0);
            fxFrostBite.Play();
            SoundManager.PlaySound(soundFx);
        }

        /// <summary>
        /// Left empty, so this skill triggers no life steal.
        /// </summary>
        public override void OnFinishCausingDamage()
        {
            
        }

        /// <summary>
        /// Searches the opposite side: an ally caster looks among enemies and any other caster
        /// looks among allies, trying heroes first and then army units.
        /// </summary>
        Vector3 FindTargetToFallTheSkill()
        {
            Transform targetTransform = null;
            Vector3 result = trans.position;
            if(controller.isAlly)
            {
                targetTransform = EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
                if (targetTransform != null)
                {
                    result = targetTransform.position;
                }
                else
                {
                    targetTransform = EnemyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                    if (targetTransform != null)
                        result = targetTransform.position;
                }
            }
            else
            {
                targetTransform = AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
                if (targetTransform != null)
                {
                    result = targetTransform.position;
                }
                else
                {
                    targetTransform = AllyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                    if (targetTransform != null)
                        result = targetTransform.position;
                }
            }

            // Falls back to a point horizontalRange ahead in the facing given by localScale.x when
            // nothing was found or the target is out of range. At x 10, range 6 and scale -1 the
            // point is x 4; a target at x 20 is too far away and gets the same fallback.
            if (targetTransform == null || Mathf.Abs(trans.position.x - result.x) > horizontalRange)
            {
                result = new Vector3(trans.position.x + horizontalRange * trans.localScale.x, trans.position.y, trans.position.z);
            }

            return result;
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Brings the detached effect back under this object.
            fxFrostBite.transform.SetParent(this.transform);
        }
    }
}
