/*
 * Passive that, in Start, adds a level-based physical damage bonus to the owner's origin stats and
 * to every hero in its side's army list. damageBonus stays 0 unless GetSkillStatsOnLevel ran
 * before Start.
 */
using UnityEngine;

namespace Gameplay
{
	public class LunarBlessing : HeroSkill
	{
		[SerializeField] private SingleValueConfig damageData;

		private float damageBonus;

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			damageBonus = damageData.GetIndexValue(level);
		}

		protected override void Start()
		{
			base.Start();

			statManager.ChangeOriginStats(ECharacterStat.PhysicDamages, damageBonus);

			// The side is picked by isAlly: allied owners buff AllyManager's heroes, others buff
			// EnemyManager's heroes.
			if (controller.isAlly)
			{
				foreach (var myHero in AllyManager.Instance.ArmyHeroes)
				{
					StatsManager allyStats = myHero.GetComponent<StatsManager>();
					allyStats.ChangeOriginStats(ECharacterStat.PhysicDamages, damageBonus);
				}
			}
			else
			{
				foreach (var myHero in EnemyManager.Instance.ArmyHeroes)
				{
					StatsManager enemyStats = myHero.GetComponent<StatsManager>();
					enemyStats.ChangeOriginStats(ECharacterStat.PhysicDamages, damageBonus);
				}
			}
		}
	}

}
