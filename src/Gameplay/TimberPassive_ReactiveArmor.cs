/*
 * Passive that reacts to damage taken: on each hit that is not a base attack, it hands the stat
 * manager an armor buff. The buff's amount and duration come from armorPerStack at the skill
 * level, so GetSkillStatsOnLevel has to run first to fill it.
 */
using UnityEngine;

namespace Gameplay
{
    public class TimberPassive_ReactiveArmor : HeroSkill
    {

        [Header("Skill Database")]
        [Space(20)]
        [SerializeField]
        private float maxStack;
        [SerializeField]
        private float duration;
        [SerializeField]
        private PairValueConfig armorPerStack;

        [SerializeField]
        private SStatEffect bonusArmorBuff = new SStatEffect();

        private int currentStack;
        private float currentDuration;


        public override void GetSkillStatsOnLevel(int level)
        {
            base.GetSkillStatsOnLevel(level);
            bonusArmorBuff.valueType = ValueType.Definition;
            bonusArmorBuff.stat = ECharacterStat.Armor;
            // Value and duration are read from the same per-level pair.
            bonusArmorBuff.value = armorPerStack.GetValueAndDurationStats(level).value;
            bonusArmorBuff.duration = armorPerStack.GetValueAndDurationStats(level).duration;
        }


        public void OnGetDamage(SSkillDamages structDamages)
        {
            // Base attacks add no armor; only other damage does.
            if (structDamages.isBaseAttack)
                return;
           
            statManager.GetBuffs(bonusArmorBuff);
        }
    }
}
