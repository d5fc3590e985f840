/*
 * Turns the skill level into a cooldown value and writes it into the owner's origin Cooldown stat
 * when damage setup runs, after the base level stats are read.
 */
using UnityEngine;

namespace Gameplay
{
    public class CMArcaneAura : HeroSkill
    {
        [SerializeField] private SingleValueConfig cooldownBonus;

        #region Handle SkillSetup
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);

            cooldown = cooldownBonus.GetIndexValue(level);
        }
        protected override void InitStructDamages()
        {
            statManager.ChangeOriginStats(ECharacterStat.Cooldown, cooldown);
        }
        #endregion
    }
}
