/*
 * A passive skill that holds the per-level slow and bleed configs. Each level lookup pushes those
 * values into the linked normal attack.
 */
using UnityEngine;

namespace Gameplay
{
    public class VenomPassive : HeroSkill
    {
        [SerializeField] private PairValueConfig slowEffectData;
        [SerializeField] private PairValueConfig bleedDamageData;

        [SerializeField] private VenomNormalAttack normalAttack;

        public override void GetSkillStatsOnLevel(int level)
        {
            normalAttack.GetEffectStatsData(level, slowEffectData, bleedDamageData);
        }
    }
}
