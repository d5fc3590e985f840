/*
 * Grants bonus armor that grows as health drops, recomputed on every health change.
 */
using UnityEngine;

namespace Gameplay
{
    public class ChaosStrike : HeroSkill
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField] private SingleValueConfig armorBonusData;
        private float armorBonusPerPercen;
        private float lastBonusValue;

        #region Behaviours
        protected override void Start()
        {
            base.Start();
            statManager.AddHealthChangedListener(HandleOnHealthChanged, true);
        }
        #endregion

        #region Handle SkillSetup
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            armorBonusPerPercen = armorBonusData.GetIndexValue(level);
        }
        #endregion

        #region HandleInfluenceStats
        /// <summary>
        /// Removes the previous bonus before adding the new one, so bonuses never stack. The bonus
        /// is perPercent * (1 - healthRate) * 100; for example, 0.5 at 60% health gives 0.5 * 0.4 *
        /// 100 = 20 armor, and full health gives 0. After a level up the stored last value still
        /// removes exactly what was added before.
        /// </summary>
        protected virtual void HandleOnHealthChanged()
        {
            //Remove the current value, if level upped, value will be different
            statManager.ChangeStatsByAffecter(ECharacterStat.Armor, -lastBonusValue, ValueType.Definition);

            float bonusValue = (armorBonusPerPercen * (1 - statManager.GetHealthRate())) * 100;
            //Change the new bonus
            statManager.ChangeStatsByAffecter(ECharacterStat.Armor, bonusValue, ValueType.Definition);

            //Save the current value, for the next time
            lastBonusValue = bonusValue;
        }
        #endregion
    }
}
