/*
 * Adds health regen to the hero, scaled by how many heroes and creeps are alive on its own side.
 * The amount is recomputed whenever that side's manager raises its update event. The hero
 * subscribes in Start and unsubscribes on death.
 */
#pragma warning disable 0414, 0108, 0649
using UnityEngine;

namespace Gameplay
{
    public class DoomReborn : HeroSkill
    {
		[SerializeField]
		private SingleValueConfig regenHeroData;
		[SerializeField]
		private SingleValueConfig regenCreepData;

		private float bonusFromHero;
		private float bonusFromCreep;
		[SerializeField]
		private float lastBonusValue;

		private AllyManager allyManager;
		private EnemyManager enemyManager;

		protected override void Start()
		{
			base.Start();

			allyManager = AllyManager.Instance;
			enemyManager = EnemyManager.Instance;

			// The hero listens only to the static event of its own party.
			if (controller.isAlly)
			{
				AllyManager.allyUpdated += UpdateHealthRegenStat;
			}
			else
			{
				EnemyManager.enemyUpdated += UpdateHealthRegenStat;
			}
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			bonusFromHero = regenHeroData.GetIndexValue(level);
			bonusFromCreep = regenCreepData.GetIndexValue(level);
		}

		private void UpdateHealthRegenStat()
		{
			int heroCount = controller.isAlly ? allyManager.GetAliveHeroCount() : enemyManager.GetAliveHeroCount();
			int creepCount = controller.isAlly ? allyManager.GetAliveCreepCount() : enemyManager.GetAliveCreepCount();

			// One hero is taken off the count. Example: 3 heroes, 4 creeps, bonusFromHero 0.1 and
			// bonusFromCreep 0.05 give 2×0.1 + 4×0.05 = 0.4, and with an origin regen of 10 the
			// change is 4.
			float regenRate = (heroCount - 1) * bonusFromHero + creepCount * bonusFromCreep;
			float change = regenRate * statManager.OriginStats.HealthRegen;

			// The previous bonus is taken away before the new one is added, so bonuses never pile
			// up; lastBonusValue always holds the amount now applied.
			statManager.ChangeStatsByAffecter(ECharacterStat.HealthRegen, -lastBonusValue, ValueType.Definition);
			statManager.ChangeStatsByAffecter(ECharacterStat.HealthRegen, change, ValueType.Definition);

			lastBonusValue = change;
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();

			if (controller.isAlly)
			{
				AllyManager.allyUpdated -= UpdateHealthRegenStat;
			}
			else
			{
				EnemyManager.enemyUpdated -= UpdateHealthRegenStat;
			}
		}
    }
}
