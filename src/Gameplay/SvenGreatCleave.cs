/*
 * Passive that sets up Sven's armor-reducing cleave. It takes the cooldown, trigger chance and
 * armor debuff from level tables and hands them to the normal attack, which rolls the chance and
 * applies the debuff itself.
 */
using UnityEngine;

namespace Gameplay
{
    public class SvenGreatCleave : HeroSkill
    {
		[Header("Skill Database")]
		[Space(20)]
		[SerializeField] private SingleValueConfig cooldownData;
		[SerializeField] private SingleValueConfig chanceData;
		[SerializeField] private PairValueConfig armorDebuffsData;
		[SerializeField] private float chance;
		[SerializeField] private SStatEffect armorDebuffs;
		[SerializeField] private SvenNormalAttack svenNormalAttack;

		protected override void Start()
		{
			// Start runs only these two steps and not base.Start. The normal attack receives
			// whatever cooldown, debuff and chance are set when Start runs.
			InitSkill();
			InitStructDamages();
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			cooldown = cooldownData.GetIndexValue(level);
			chance = chanceData.GetIndexValue(level);
			armorDebuffs.value = armorDebuffsData.GetValueAndDurationStats(level).value;
			armorDebuffs.duration = armorDebuffsData.GetValueAndDurationStats(level).duration;
		}

		protected override void InitStructDamages()
		{
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
			svenNormalAttack.InitDebuffsData(cooldown, armorDebuffs, chance);
		}
	}
}
