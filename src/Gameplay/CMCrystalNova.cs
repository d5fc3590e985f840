/*
 * Drops a crystal explosion on the nearest opposing hero. If no hero is found it uses the nearest
 * opposing army unit, and otherwise it lands at full horizontal range in front of the caster.
 * Level data sets the damage and two debuffs, one on move speed and one on attack speed, which
 * share a single duration. Stat-change events rebuild damage and cooldown. A separate affecter,
 * set up in Start with this skill as its source, performs the explosion. AffectOnTarget gives each
 * receiver damage, both debuffs and hit fx, and any caused damage becomes lifesteal once damage
 * finishes.
 */
using UnityEngine;

namespace Gameplay
{
    public class CMCrystalNova : HeroSkillDamage
    {
        #region Fields
        [SerializeField] private SingleValueConfig durationData;
        [SerializeField] private SingleValueConfig atkSpeedDebuffData;
        [SerializeField] private SingleValueConfig moveSpeedDebuffData;
        [SerializeField] private CrystalNovaAffacter novaAffacter;

        [SerializeField] private AudioSource soundFx;

        [SerializeField] private SStatEffect moveSpeedDebuff;
        [SerializeField] private SStatEffect atkSpeedDebuff;
        #endregion

        protected override void Start()
        {
            base.Start();
            // The affecter receives this skill, the caster's side and the screen shake to use on
            // hit.
            novaAffacter.Init(this, controller.isAlly, shakeOnHit);
        }

        #region Handle SkillSetup
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            //debuff
            float time = durationData.GetIndexValue(level);
            // Both debuffs take the same level duration but separate level values.
            moveSpeedDebuff.duration = time;
            atkSpeedDebuff.duration = time;

            //value
            moveSpeedDebuff.value = moveSpeedDebuffData.GetIndexValue(level);
            atkSpeedDebuff.value = atkSpeedDebuffData.GetIndexValue(level);
        }
        /// <summary>
        /// Damage is refreshed only when the changed stat matches this skill's damage type, so a
        /// magic-stat change leaves a physical nova untouched. Each refresh starts from the raw
        /// level value rather than reapplying modifiers to the previous result.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch(statType)
            {
                case ECharacterStat.PhysicDamages:
                    if(skillDamages.type == DamagesType.Physic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    }
                    break;
                case ECharacterStat.MagicDamages:
                    if (skillDamages.type == DamagesType.Magic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    }
                    break;
                // Crit changes only recompute the crit fields on the existing damage struct.
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    skillDamages = statManager.GetCritDamageStruct(skillDamages);
                    break;
                // Cooldown is reset to the level base, then reduced through the stat manager.
                case ECharacterStat.Cooldown:
                    cooldown = cooldownData.GetIndexValue(skillLevel);
                    cooldown = statManager.GetCooldownRedutionStat(cooldown);
                    break;
            }
        }
        #endregion

        #region HandleCausingDamage
        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            //Deal Damage
            affectReceiver.GetDamaged(skillDamages);
            //Debuffs
            affectReceiver.GetDebuffs(moveSpeedDebuff);
            affectReceiver.GetDebuffs(atkSpeedDebuff);

            affectReceiver.ShowMeleeHitFx();
        }
        public override void ActivateTheFirstAffecter()
        {
            // The explosion point is chosen at activation time, not when the cast starts.
            novaAffacter.ExploseAtPosition(FindTargetToFallTheSkill());

            //Play fx Sounds
            SoundManager.PlaySound(soundFx);
        }
        /// <summary>
        /// Any caused damage collected in totalCausedDamage is turned into lifesteal once, then
        /// cleared so the next cast starts at zero.
        /// </summary>
        public override void OnFinishCausingDamage()
        {
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }

            //No need to deactivat the current effect
        }
        #endregion

        /// <summary>
        /// Searches the opposing side by the caster's x, heroes first and army units only if no
        /// hero is returned. If nothing is found, or the target is farther than horizontalRange on
        /// x, the point falls back to the range limit in the facing direction. Example: caster x=2,
        /// range 5, localScale.x=-1, target at x=9: the gap of 7 exceeds 5, so the result is
        /// x=2+5*(-1)=-3 at the caster's own y and z.
        /// </summary>
        private Vector3 FindTargetToFallTheSkill()
        {
            //Find enemy hero
            Transform targetTransform = null;
            Vector3 targetPosition = trans.position;

            if (controller.isAlly) //if I am ally, find enemy
            {
                targetTransform = EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);

                if (targetTransform != null)
                {
                    targetPosition = targetTransform.position;
                }
                else //Not available (hidden, died) then find the army/creep
                {
                    targetTransform = EnemyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                    if (targetTransform != null)
                    {
                        targetPosition = targetTransform.position;
                    }
                }
            }
            else //if I am enemy, find ally 
            {
                targetTransform = AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);

                if (targetTransform != null)
                {
                    targetPosition = targetTransform.position;
                }
                else //Not available (hidden, died) then find the army/creep
                {
                    targetTransform = AllyManager.Instance.GetTheNearstTargetableArmy(trans.position.x);
                    if (targetTransform != null)
                    {
                        targetPosition = targetTransform.position;
                    }
                }
            }

            //Max range cast OR Had no target found -> calculate the max position
            if (targetTransform == null || Mathf.Abs(trans.position.x - targetPosition.x) > horizontalRange)
            {
                // localScale.x multiplies the range directly, so its sign sets the facing and any
                // magnitude other than 1 scales the distance.
                targetPosition = new Vector3(trans.position.x + horizontalRange * trans.localScale.x,
                    trans.position.y, trans.position.z); //Using localScale because of the Generalobject
            }

            return targetPosition;
        }

        #region Behaviours
        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            // The nova affecter is put back under this skill's transform after base death
            // handling.
            novaAffacter.transform.SetParent(this.transform);
        }
        #endregion
    }
}
