/*
 * An item skill that raises the hero's base physical damage each time the hero lands a killing
 * hit. The bonus per kill is read from config at the skill's level, and InitSkill registers a
 * last-hit listener with GameplayManager.
 */
using UnityEngine;

namespace Gameplay
{
    public class QuyenTruongLinhHon : ItemSkill
    {
        #region Inspector
        [SerializeField] private SingleValueConfig damageBonusData;
        [SerializeField] private float damageBonusPerSkill;
        #endregion

        public override void InitSkill(HeroComponents components, int skillLevel)
        {
            base.InitSkill(components, skillLevel);
            GameplayManager.AddLastHitListener(OnLastHit);
        }

        protected override void GetSkillData()
        {
            // skillLevel is used directly as the config index.
            damageBonusPerSkill = damageBonusData.GetIndexValue(skillLevel);
        }

        private void OnLastHit(ISkillAffectReceiver victim, ISkillAffectReceiver killer, ISkill skillImpact)
        {
            // Only kills made by this hero's stats manager count; a kill by any other unit leaves
            // the stats unchanged.
            if (killer == statManager)
            {
                // Changes origin stats instead of current stats, so the bonus applies again on
                // every kill.
                statManager.ChangeOriginStats(ECharacterStat.PhysicDamages, damageBonusPerSkill);
            }
        }
    }
}
