/*
 * Calls down a rain of shrapnel on the nearest opposing target, dealing repeated damage and
 * slowing every receiver it hits. InitSkill turns the damage duration into a hit count, and Start
 * hands that count, the duration and the ranges to ShrapnelRainEffect. Animation event one picks
 * the landing point and starts the rain. Each hit's damage is the level damage scaled by stats and
 * divided by damageCountPerSec. The rain is hidden when the caster dies.
 */
using UnityEngine;

namespace Gameplay
{
    public class SniperShrapnel : HeroSkillDamage
    {
        #region Important Params

        [SerializeField]
        private SStatEffect slowEffect = new SStatEffect();

        [SerializeField]
        private SingleValueConfig durationData;

        [SerializeField]
        private PairValueConfig slowData;

        [SerializeField]
        private float duratonCauseDamage;

        /// <summary>
        /// Hits per second, and also the divisor that splits the level damage into per-hit amounts.
        /// </summary>
        [SerializeField]
        private int damageCountPerSec = 2;
        private int numberOfCauseDamage;
        private int numberOfCauseDamageLeft;

        public ShrapnelRainEffect rainEffect;

        [SerializeField]
        private float rangeX = 7;

        [SerializeField]
        private float rangeY = 0.5f;

        [SerializeField]
        private AudioSource asRainyBullet, asSkyShot;

        #endregion

        #region Override Methods
        
        protected override void InitSkill()
        {
            base.InitSkill();
            // Truncated product of the damage duration and the hit rate: 3 seconds at 2 per second
            // gives 6 hits, and 2.5 seconds at 3 per second gives 7. It uses whatever
            // duratonCauseDamage holds when InitSkill runs.
            numberOfCauseDamage = (int)(duratonCauseDamage * damageCountPerSec);
        }

        protected override void Start()
        {
            base.Start();
            // The rain stores these values, so later changes to the fields here are not passed on.
            rainEffect.Init(this, controller.isAlly, duratonCauseDamage, numberOfCauseDamage, rangeX, rangeY);
        }
        public void GetRangeBonus(float rangeBonus)
        {
            horizontalRange += rangeBonus;
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            duratonCauseDamage = durationData.GetIndexValue(level);
            // The camera shake lasts as long as the damage window.
            shakeOnHit.duration = duratonCauseDamage;
            slowEffect.duration = slowData.GetValueAndDurationStats(level).duration;
            slowEffect.value = slowData.GetValueAndDurationStats(level).value;
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                    // Rebuilds only when the changed stat matches the skill's damage type.
                    if (skillDamages.type == DamagesType.Physic)
                    {
                        // Restarts from the level damage so repeated stat changes do not compound:
                        // if stats turn 100 into 120, each hit carries 60 at 2 hits per second.
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                        skillDamages.value /= damageCountPerSec;
                    }
                    break;
                case ECharacterStat.MagicDamages:
                    if (skillDamages.type == DamagesType.Magic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                        skillDamages.value /= damageCountPerSec;
                    }
                    break;
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    // Crit changes only refresh the crit fields and keep the per-hit value.
                    skillDamages = statManager.GetCritDamageStruct(skillDamages);
                    break;
            }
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
            affectReceiver.ShowMeleeHitFx();
            affectReceiver.GetDebuffs(slowEffect);
        }

        public override void ActivateTheFirstAffecter()
        {
            ShakeOnHit();
            // The rain lands wherever FindTargetToFallTheSkill chooses, which can be a fallback
            // point ahead of the caster.
            rainEffect.DoShrapnelEffect(FindTargetToFallTheSkill());
            SoundManager.PlaySound(asRainyBullet);
        }

        public override void OnFinishCausingDamage()
        {
            if(totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0f;
            }
        }

        /// <summary>
        /// Prefers the nearest targetable hero on the opposing side, then the nearest army unit,
        /// both measured from the caster's x. If nothing is found, the rain falls 1.5 times rangeX
        /// ahead in the facing direction at the caster's height, with z set to 0. With rangeX 7
        /// that point is 10.5 units away.
        /// </summary>
        private Vector3 FindTargetToFallTheSkill()
        {
            Transform target = null;
            Vector3 pos = trans.position;
            //find target to fall skill at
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


            // A target that is found but lies beyond horizontalRange is also replaced by the
            // fallback point.
            if (target == null || Mathf.Abs(trans.position.x - pos.x) > horizontalRange)
            {
                pos = new Vector3(trans.position.x + Mathf.Sign(trans.localScale.x) * (rangeX + rangeX / 2f),
                                trans.position.y);
            }
            return pos;
        }

        protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch(e.data.name)
            {
                case "1":
                    ActivateTheFirstAffecter();
                    break;
                case "2":
                    // Event two only plays a sound, since the damage already started with event
                    // one.
                    SoundManager.PlaySound(asSkyShot);
                    break;
                case "3":
                    OnFinishCastingSkill();
                    break;
            }
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // Pulls the pooled visuals back under the rain and hides it along with the caster.
            rainEffect.HideTheRain();
        }
        #endregion
    }
}
