/*
 * A single-target beam that damages and stuns. It also owns the damage numbers used by
 * LunaEclipse: every time this skill recomputes skillDamages after a stat change, it pushes the
 * result into lunaEclipse. The beam lands on the auto-mode target when in range, and otherwise at
 * a fixed offset in front of the hero.
 */
using UnityEngine;

namespace Gameplay
{
    public class LunaLucentBeam : HeroSkillDamage
    {
        public LunaLucentBeam() { } // Constructor mặc định

        [SerializeField]
        SingleValueConfig stunData;

        [SerializeField]
        SBadEffect stunEffect = new SBadEffect();

        [SerializeField]
        LunaFxSkill13 fxLucentBeam;

        [SerializeField]
        LunaEclipse lunaEclipse;

        [SerializeField]
        private float offsetFx = 5;

        protected override void Start()
        {
            base.Start();
            // The beam's hits are routed to this skill's AffectOnTarget, so they deal this skill's
            // damage and stun.
            fxLucentBeam.InitFx(this, controller.isAlly);
        }

        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            stunEffect.duration = stunData.GetIndexValue(level);
        }

        /// <summary>
        /// Same recomputation as the base damage skills: re-read the base value for the level and
        /// rebuild it through statManager on a matching damage stat, or reapply the crit
        /// calculation on crit stats. After each change the result is also copied to lunaEclipse.
        /// </summary>
        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                    if (skillDamages.type == DamagesType.Physic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                        lunaEclipse.GetDamageData(skillDamages);
                    }
                    break;
                case ECharacterStat.MagicDamages:
                    if (skillDamages.type == DamagesType.Magic)
                    {
                        skillDamages.value = damageData.GetIndexValue(skillLevel);
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                        lunaEclipse.GetDamageData(skillDamages);
                    }
                    break;

                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
                    //add this into our final damage.
                    skillDamages = statManager.GetCritDamageStruct(skillDamages);
                    lunaEclipse.GetDamageData(skillDamages);
                    break;
            }
        }

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.GetBadEffect(stunEffect);
        }

        public override void OnFinishCausingDamage()
        {
            // Converts the damage gathered so far into life steal and resets the total, so each
            // beam is counted only once.
            if (totalCausedDamage > 0)
            {
                statManager.StealLifeOnCausedDamage(totalCausedDamage);
                totalCausedDamage = 0;
            }
        }
           

        public override void ActivateTheFirstAffecter()
        {
            if (controller.isAutoMode)
            {
                // The target's position is used only in auto mode and only when the horizontal
                // distance to it is within horizontalRange.
                if (controller.accostState.HorizontalRangeToTarget() <= horizontalRange)
                {
                    fxLucentBeam.CastAtPosition(controller.accostState.targetToAccost.position);
                }
                else
                {
                    // Otherwise the beam lands offsetFx ahead in the facing direction. For
                    // example, a hero at x = 2 facing right gives x = 7.
                    fxLucentBeam.CastAtPosition(new Vector3(trans.position.x + offsetFx * Mathf.Sign(trans.localScale.x), trans.position.y, 0));
                }
            }
            else
            {
                fxLucentBeam.CastAtPosition(new Vector3(trans.position.x + offsetFx * Mathf.Sign(trans.localScale.x), trans.position.y, 0));
            }
            SoundManager.PlaySound(mainSoundFx);
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();
            fxLucentBeam.transform.SetParent(transform);
        }
    }
}
