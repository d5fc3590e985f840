/*
 * Holds Vi's passive values, scaled by level, and acts only when another skill calls it.
 * AffectOnTarget deals a bonus hit that cannot crit and adds an armor debuff.
 * OnFinishCausingDamage buffs the owner's attack speed. Its own damage setup and stat handling do
 * nothing.
 */
namespace Gameplay
{
    using UnityEngine;

    public class ViPassive : HeroSkillDamage
    {
        [SerializeField]
        private PairValueConfig atkSpeedBuffData;
        [SerializeField]
        private SingleValueConfig bonusDamageData;
        [SerializeField]
        private PairValueConfig armorDebuffData;

        [SerializeField]
        private SStatEffect atkSpeedBuff = new SStatEffect();
        [SerializeField]
        private SStatEffect armorDebuffEffect = new SStatEffect();

        private float bonusDamage;

        public override void GetSkillStatsOnLevel(int level)
        {
            skillLevel = level;
            // bonusDamage multiplies the damage passed in, rather than adding to it.
            bonusDamage = bonusDamageData.GetIndexValue(level);

            atkSpeedBuff.duration = atkSpeedBuffData.GetValueAndDurationStats(level).duration;
            atkSpeedBuff.value = atkSpeedBuffData.GetValueAndDurationStats(level).value;

            armorDebuffEffect.duration = armorDebuffData.GetValueAndDurationStats(level).duration;
            armorDebuffEffect.value = armorDebuffData.GetValueAndDurationStats(level).value;
        }

        protected override void InitStructDamages()
        {
            
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
          
        }


        public void AffectOnTarget(ISkillAffectReceiver affectReceiver, SSkillDamages damage)
        {
            // Crit is zeroed so the bonus hit never crits; a value of 100 with bonusDamage 0.5
            // deals 50.
            damage.critDamage = 0;
            damage.critRate = 0;
            damage.value *= bonusDamage;

            affectReceiver.GetDamaged(damage);
            affectReceiver.GetDebuffs(armorDebuffEffect);
        }

        public override void OnFinishCausingDamage()
        {
            statManager.GetBuffs(atkSpeedBuff);
        }
    }
}
