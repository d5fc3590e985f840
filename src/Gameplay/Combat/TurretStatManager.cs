/*
 * Stat manager for turrets. Buffs, debuffs, bad effects, pull, push and knock are all ignored.
 * Damage counts only from base attacks while health is above zero. Physical and magic hits go
 * through resistance, a possible crit, reflection and a report to the source skill, while complete
 * resistance reduces each hit to 1. True, reflection and over-time damage subtract their raw
 * value.
 */
using Common.Utilities;

namespace Gameplay.Combat
{
    public class TurretStatManager : StatManager
    {
        public override void GetBuffs(SStatEffect addedBuffs)
        {
        }

        public override void GetDebuffs(SStatEffect takenDebuffs)
        {
        }

        public override void GetBadEffect(SBadEffect badEffect)
        {
        }
        public override void GetPulled(SPullEffect pullStruct)
        {

        }

        public override void GetPushed(SPushEffect pushStruct)
        {
        }

        public override void GetKnocked(SKnockEffect knockedStruct)
        {
        }

        public override void GetDamaged (SSkillDamages structDamages)
        {
            // Skill damage, where isBaseAttack is false, never hurts a turret, and a turret at
            // zero health ignores further hits.
            if (currentStats.Health <= 0 || !structDamages.isBaseAttack)
            {
                return;
            }
            float realDamage = 0;
            bool isCritOccurs = false;
            switch (structDamages.type)
            {
                case DamagesType.Physic:
                    // The physical crit is rolled before the resist check, so a fully resisted hit
                    // of 1 can still show in crit style.
                    isCritOccurs = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);
                    if (isCompletePhysicResist)
                    {
                        // Complete resistance takes exactly 1 per hit, with no crit multiplier,
                        // reflection or skill report.
                        realDamage = 1;
                    }
                    else
                    {
                        realDamage = PhysicDamageTaken(structDamages.value);

                        if (isCritOccurs)
                        {
                            // The crit multiplier applies to damage already reduced by resistance.
                            realDamage = TakenDamageOnCrit(realDamage, structDamages.critDamage);
                        }

                        if (structDamages.characterSource != null)
                        {
                            // Reflection and the skill report both use the final damage after
                            // resistance and crit.
                            ReflectTakenDamage(realDamage, structDamages.characterSource);
                        }

                        if (structDamages.skillSource != null)
                        {
                            structDamages.skillSource.ReportTakenDamage(realDamage);
                        }
                    }
                    break;
                case DamagesType.Magic:
                    if (isCompleteMagicResist)
                    {
                        realDamage = 1;
                    }
                    else
                    {
                        realDamage = MagicDamageTaken(structDamages.value);
                        // For magic, the crit is rolled only when the hit is not fully resisted.
                        isCritOccurs = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);
                        if (isCritOccurs)
                        {
                            realDamage = TakenDamageOnCrit(realDamage, structDamages.critDamage);
                        }

                        if (structDamages.characterSource != null)
                        {
                            ReflectTakenDamage(realDamage, structDamages.characterSource);
                        }
                        if (structDamages.skillSource != null)
                        {
                            structDamages.skillSource.ReportTakenDamage(realDamage);
                        }
                    }
                    break;
                case DamagesType.TrueDamage:
                case DamagesType.Reflection:
                case DamagesType.OverTime:
                    // These types skip resistance, crit and reflection. The early return gives
                    // them off-type text instead of normal or crit text.
                    realDamage = structDamages.value;
                    MinusHealth(realDamage);
                    // The cast truncates the shown number, so 12.7 damage shows 12 while the full
                    // 12.7 is subtracted.
                    ShowHealthText(showValueTakenType.offType, (int)realDamage, TextHealthHeight);
                    return;
            }
            // Any damage type not listed in the switch reaches here with realDamage 0.
            MinusHealth(realDamage);
            ShowHealthText(isCritOccurs ? showValueTakenType.critType : showValueTakenType.normalType, (int)realDamage, TextHealthHeight);
        }
    }
}
