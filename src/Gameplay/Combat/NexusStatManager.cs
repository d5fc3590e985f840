/*
 * Stat handling for a nexus that ignores every buff, debuff, crowd-control and status effect and
 * takes damage only from base attacks. Physical and magic hits go through the inherited resist,
 * crit and reflection helpers and report the final amount to the source skill. True, reflection
 * and over-time damage skip all of that. Health drops through MinusHealth, and each hit shows
 * floating text at TextHealthHeight.
 */
namespace Gameplay.Combat
{
    using Spine.Unity;
    using UnityEngine;

    public class NexusStatManager : StatManager
    {
        public NexusStatManager() { }

        #region Buffs
        public override void GetBuffs(SStatEffect addedBuffs)
        {

        }
        #endregion

        #region Debuff
        /// <summary>
        /// Each debuff and crowd-control entry point here is empty, so these effects are dropped
        /// instead of reaching the base class.
        /// </summary>
        public override void GetDebuffs(SStatEffect takenDebuffs) { }

        public override void GetBadEffect(SBadEffect badEffect) { }

        public override void GetPulled(SPullEffect pullStruct) { }

        public override void GetPushed(SPushEffect pushStruct) { }

        public override void GetKnocked(SKnockEffect knockedStruct) { }
        #endregion

        #region DamegeEffect
        public override void GetDamaged(SSkillDamages structDamages)
        {
            // Once health is at or below zero, further hits neither lower it nor show text.
            if (currentStats.Health <= 0)
            {
                return;
            }

            // Only base attacks hurt the nexus, so skill damage of any type, true damage included,
            // is dropped here.
            if (!structDamages.isBaseAttack)
            {
                return;
            }

            var damageReceive = 0f;
            var isCritHit = false;

            switch (structDamages.type)
            {
                case DamagesType.Physic:
                    // The crit roll comes before the resist check, so a fully resisted physical
                    // hit can still show crit text with 1 damage.
                    isCritHit = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);

                    if (isCompletePhysicResist)
                    {
                        // Full resist floors the hit at 1 rather than 0. The break skips crit,
                        // reflection and reporting but still falls through to MinusHealth below.
                        damageReceive = 1f;
                        break;
                    }

                    damageReceive = PhysicDamageTaken(structDamages.value);

                    if (isCritHit)
                    {
                        damageReceive = TakenDamageOnCrit(damageReceive, structDamages.critDamage);
                    }

                    if (structDamages.characterSource != null)
                    {
                        ReflectTakenDamage(damageReceive, structDamages.characterSource);
                    }

                    if (structDamages.skillSource != null)
                    {
                        structDamages.skillSource.ReportTakenDamage(damageReceive);
                    }

                    break;
                case DamagesType.Magic:
                    // Magic checks resist before rolling crit, so a fully resisted magic hit
                    // always shows as plain damage.
                    if (isCompleteMagicResist)
                    {
                        damageReceive = 1f;
                        break;
                    }
                    damageReceive = MagicDamageTaken(structDamages.value);
                    isCritHit = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);

                    if (isCritHit)
                    {
                        damageReceive = TakenDamageOnCrit(damageReceive, structDamages.critDamage);
                    }

                    if (structDamages.characterSource != null)
                    {
                        ReflectTakenDamage(damageReceive, structDamages.characterSource);
                    }

                    if (structDamages.skillSource != null)
                    {
                        structDamages.skillSource.ReportTakenDamage(damageReceive);
                    }
                    break;
                case DamagesType.TrueDamage:
                case DamagesType.Reflection:
                case DamagesType.OverTime:
                    // These types take the raw value with no resist, crit, reflection or report.
                    // They return early so health is not reduced a second time below.
                    damageReceive = structDamages.value;
                    MinusHealth(damageReceive);
                    ShowHealthText(HealthTextType.TrueDamage, (int)damageReceive, TextHealthHeight);
                    return;
            }

            MinusHealth(damageReceive);
            // The int cast only affects the displayed number: a 12.7 hit removes 12.7 health but
            // shows 12.
            ShowHealthText(isCritHit ? HealthTextType.Crit : HealthTextType.Damge, (int)damageReceive, TextHealthHeight);
        }
        #endregion

    }
}
