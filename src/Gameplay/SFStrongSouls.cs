/*
 * Ultimate whose damage falls off linearly with horizontal distance from the caster, and whose
 * peak damage grows with the souls gathered by SFSoulsGathering. GetSkillStatsOnLevel sets the
 * peak and the falloff per unit, and OnGatherMoreSoul raises the peak whenever the passive gathers
 * a soul. AffectOnTarget works out each target's value from its distance before stat scaling is
 * applied. The visual effect is unparented in Start, shown above the caster on activation and
 * reattached on death.
 */
using UnityEngine;
using DG.Tweening;
namespace Gameplay
{
    public class SFStrongSouls : HeroSkillDamage
    {
        #region Important Params
        [SerializeField]
        private SingleValueConfig damageReducePerUnitData;

        [SerializeField]
        private SFSoulsGathering passiveGathering;

        private float originMaxDamage;
        private float reducePerUnit;

        private float currentMaxDamage;

        [SerializeField]
        private GameObject fxUlti;
        #endregion

        #region Override Methods
        protected override void Start()
        {
            base.Start();
            fxUlti.transform.SetParent(null);
            passiveGathering.onGatherMoreSoul += OnGatherMoreSoul;
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            originMaxDamage = damageData.GetIndexValue(level);
            // The falloff is a fraction of the peak: with a peak of 300 and a fraction of 0.1,
            // each unit of distance removes 30.
            reducePerUnit = damageReducePerUnitData.GetIndexValue(level) * originMaxDamage;
            // Drops any soul bonus until the next soul is gathered.
            currentMaxDamage = originMaxDamage;
        }

        /// <summary>
        /// Only the sources, crit and cooldown are set here, because the damage value is computed
        /// per target.
        /// </summary>
        protected override void InitStructDamages()
        {
            skillDamages.characterSource = components.HeroStatsManager;
            skillDamages.skillSource = this;
            skillDamages = statManager.GetCritDamageStruct(skillDamages);
            cooldown = statManager.GetCooldownRedutionStat(cooldown);
        }

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    skillDamages = statManager.GetCritDamageStruct(skillDamages);
                    break;
            }
        }

        private void OnGatherMoreSoul()
        {
            // With 5 souls at 20 each and an origin of 300, the peak becomes 400.
            currentMaxDamage = originMaxDamage + passiveGathering.GatheredSouls * passiveGathering.UltiDamageBonusPerSoul;
        }

        public override void ActivateTheFirstAffecter()
        {
            base.ActivateTheFirstAffecter();
            fxUlti.transform.position = trans.position + Vector3.up * 2f;
            fxUlti.SetActive(true);
            PlayMainSfxSound();
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            var distance = Mathf.Abs(affectReceiver.Trans.position.x - trans.position.x);
            // A target 4 units away, with a peak of 300 and a falloff of 30, gets 180 before stat
            // scaling.
            skillDamages.value = currentMaxDamage - distance * reducePerUnit;
            skillDamages = statManager.GetSkillDamageStruct(skillDamages);
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            fxUlti.transform.SetParent(transform);
        }

        #endregion

    }
}
