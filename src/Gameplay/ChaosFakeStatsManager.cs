/*
 * Damage intake for a creep that takes amplified hits. Physical and magic hits go through
 * resistance, crit, reflection and source reporting, then are multiplied by takenDamageMultiplier
 * before health is reduced. True, reflection and over-time damage skip the multiplier. Setting
 * base stats also raises a PhysicDamages change event.
 */
using UnityEngine;

namespace Gameplay
{
    public class ChaosFakeStatsManager : CreepStatsManager
    {
        /// <summary>
        /// Multiplier on physical and magic damage, applied after all other steps; the default of 2
        /// doubles it.
        /// </summary>
        [SerializeField] private float takenDamageMultiplier = 2f;

        #region GetDamaged
        /// <summary>
        /// Returns at once when health is already zero. Reflection and the source skill's report
        /// both receive the amount before the multiplier, while health and the floating text use
        /// the multiplied one. Example: a physical hit reduced to 40 that crits to 60 reports 60
        /// but removes 120.
        /// </summary>
        public override void GetDamaged(SSkillDamages structDamages)
        {
            //Can not be damaged when died
            if (currentStats.Health == 0)
                return;

            //Always avoid damages on the BASIC ATTACK
            if (CommonStaticFields.IsGetRandom01Result(currentStats.DodgeRate) && structDamages.isBaseAttack)
            {
                //Dodged success -> target avoid dmg, return value 0, and not prevent the skill to proc
                ShowHealthText((int)ECharacterState.DodgedDamage, 0, TextHealthHeight);
                return;
            }

            float totalTakenDamage = 0;
            bool isCrit = false;

            //Damaged success -> calculate the dameged type
            switch (structDamages.type)
            {
                case DamagesType.Physic:
                    // Complete resistance sets damage to 1, which after the multiplier still
                    // removes 2, with no crit, reflection or report.
                    if (isCompletePhysicResist) //Resist the physic damages, take the minimum
                    {
                        totalTakenDamage = 1f;
                    }
                    else
                    {
                        totalTakenDamage = PhysicDamageTaken(structDamages.value);

                        isCrit = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);
                        if (isCrit)
                            totalTakenDamage = TakenDamageOnCrit(totalTakenDamage,
                                                                     structDamages.critDamage);

                        if (structDamages.characterSource != null)
                            ReflectTakenDamage(totalTakenDamage, structDamages.characterSource);

                        if (structDamages.skillSource != null)
                            structDamages.skillSource.ReportTakenDamage(totalTakenDamage);
                    }
                    break;
                case DamagesType.Magic:
                    if (isCompleteMagicResist) //Resist the magic damages, take the minimum
                    {
                        totalTakenDamage = 1f;
                    }
                    else
                    {
                        totalTakenDamage = MagicDamageTaken(structDamages.value);

                        isCrit = CommonStaticFields.IsGetRandom01Result(structDamages.critRate);
                        if (isCrit)
                            totalTakenDamage = TakenDamageOnCrit(totalTakenDamage,
                                                                     structDamages.critDamage);

                        if (structDamages.characterSource != null)
                            ReflectTakenDamage(totalTakenDamage, structDamages.characterSource);

                        if (structDamages.skillSource != null)
                            structDamages.skillSource.ReportTakenDamage(totalTakenDamage);
                    }
                    break;
                case DamagesType.TrueDamage:
                case DamagesType.Reflection:
                case DamagesType.OverTime:
                    // These types bypass resistance, crit and the multiplier, and return after
                    // showing their own text.
                    totalTakenDamage = structDamages.value;

                    MinusHealth(totalTakenDamage);
                    ShowHealthText((int)ECharacterState.DamagedTrue, (int)totalTakenDamage, TextHealthHeight);
                    return;
            }

            totalTakenDamage *= takenDamageMultiplier;
            MinusHealth(totalTakenDamage);

            // The text shows the amount truncated to an integer.
            ShowHealthText(isCrit ? (int)ECharacterState.DamagedCritPhysic : (int)ECharacterState.DamagedPhysic, 
                (int)totalTakenDamage, TextHealthHeight);
        }
        #endregion

        /// <summary>
        /// After the base stats are set, a PhysicDamages change event is raised so listeners
        /// recompute from the new values.
        /// </summary>
        public override void GetBaseStats(CharacterBaseStats structData, float timeLife = -1)
        {
            base.GetBaseStats(structData, timeLife);
            InvokeStatsChangeEvent(ECharacterStat.PhysicDamages);
        }
    }
}
