/*
 * A passive skill: on init it passes the level's magic resist value to the stat manager's origin
 * MagicResist stat.
 */
using UnityEngine;

namespace Gameplay
{
    public class AntiMageSpellShield : HeroSkill
    {
        [SerializeField] private SingleValueConfig magicResistData;
        protected override void InitSkill()
        {
            base.InitSkill();
            statManager.ChangeOriginStats(ECharacterStat.MagicResist, magicResistData.GetIndexValue(skillLevel));
        }
    }
}
