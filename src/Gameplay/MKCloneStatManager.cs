/*
 * Stat manager for summoned clones that reworks damage intake. Hits on a clone at exactly 0 health
 * are ignored, and base attacks can be dodged. Physical and magic damage go through resistance and
 * a crit roll. The pre-multiplier amount is reflected to the attacker and reported to the source
 * skill. Only after that is it multiplied by takenDamageMultiplier and subtracted. True,
 * reflection and over-time damage are subtracted as-is, with no multiplier. MKArmyInvoker sets the
 * multiplier per clone through SetDamagedMulti.
 */
using UnityEngine;

namespace Gameplay {
    public class MKCloneStatManager : CreepStatsManager {
        [SerializeField] private float takenDamageMultiplier = 2;

        public override void GetDamaged(SSkillDamages structDamages) {
            if (currentStats.Health == 0) {
                return;
            }

            //miss result
            if (CommonStaticFields.IsGetRandom01Result(currentStats.DodgeRate) && structDamages.isBaseAttack) {
                ShowHealthText(CommonStaticFields.missHealthText, 0, TextHealthHeight);
                return;
            }

            float healthMinus = 0;
            bool isCrit = false;
            switch (structDamages.type) {
                case DamagesType.Physic:
                    if (isCompletePhysicResist) {
                        // Full resistance still deals 1 before the multiplier, so a multiplier of
                        // 2 costs the clone 2 health.
                        healthMinus = 1;
                    } else {
                        healthMinus = PhysicDamageTaken(structDamages.value);
                        isCrit = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);
                        if (isCrit) {
                            healthMinus = TakenDamageOnCrit(healthMinus, structDamages.critDamage);
                        }

                        if (structDamages.characterSource != null) {
                            // Reflection and the skill report use the unmultiplied value: with 40
                            // computed and multiplier 2, the clone loses 80 but the source skill
                            // is told 40.
                            ReflectTakenDamage(healthMinus, structDamages.characterSource);
                        }

                        if (structDamages.skillSource != null) {
                            structDamages.skillSource.ReportTakenDamage(healthMinus);
                        }
                    }

                    break;
                case DamagesType.Magic:
                    if (isCompleteMagicResist) {
                        healthMinus = 1;
                    }
                    else {
                        healthMinus = MagicDamageTaken(structDamages.value);
                        isCrit = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);
                        if (isCrit) {
                            healthMinus = TakenDamageOnCrit(healthMinus, structDamages.critDamage);
                        }

                        if (structDamages.characterSource != null) {
                            ReflectTakenDamage(healthMinus, structDamages.characterSource);
                        }

                        if (structDamages.skillSource != null) {
                            structDamages.skillSource.ReportTakenDamage(healthMinus);
                        }
                    }

                    break;
                case DamagesType.TrueDamage:
                case DamagesType.Reflection:
                case DamagesType.OverTime:
                    // Returns early, so these types skip takenDamageMultiplier and always show the
                    // Pure text style.
                    healthMinus = structDamages.value;
                    MinusHealth(healthMinus);
                    ShowHealthText((int) DamageType.Pure, (int) healthMinus, TextHealthHeight);
                    return;
            }

            healthMinus *= takenDamageMultiplier;
            MinusHealth(healthMinus);
            // The shown number is the multiplied damage truncated to an int.
            ShowHealthText(isCrit ? (int) DamageType.Critical : (int) DamageType.Normal, (int) healthMinus,
                TextHealthHeight);
        }

        public override void GetBaseStats(CharacterBaseStats structData, float timeLife = -1) {
            base.GetBaseStats(structData, timeLife);

            // Raised after the base has applied the new stats, so listeners see the clone's
            // updated damage.
            InvokeStatsChangeEvent(ECharacterStat.PhysicDamages);
        }

        public void SetDamagedMulti(float multiplier)
        {
	        takenDamageMultiplier = multiplier;
        }
    }
}
