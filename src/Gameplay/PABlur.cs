/*
 * Passive that adds the level's dodge value to the hero's origin dodge stat when the damage struct
 * is set up.
 */
using UnityEngine;

namespace Gameplay
{
    public class PABlur : HeroSkill
    {
        [SerializeField]
        SingleValueConfig dodgeData;
        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
        }

        protected override void InitStructDamages()
        {
            statManager.ChangeOriginStats(ECharacterStat.Dodge, dodgeData.GetIndexValue(this.skillLevel));
        }
    }
}
