/*
 * Passive that raises armor and magic resist by a per-unit amount for each living opposing hero
 * within horizontalRange on the x axis. Update counts those heroes every frame. Only when the
 * count changes does it go through the NearByOpponentHero setter, which removes the previously
 * applied bonus and then applies the new one, so the stat manager holds one bonus from this skill
 * at a time. The per-unit amounts come from the level config in GetSkillStatsOnLevel.
 */
using UnityEngine;

namespace Gameplay
{
	public class MKStoneSkin : HeroSkill
	{
		[SerializeField]
		private SingleValueConfig armorData;

		[SerializeField]
		private SingleValueConfig magicResistData;

		private float armorBonusPerUnit;
		private float magicResistPerUnit;
		/// <summary>
		/// The amounts last added, kept so the setter can subtract exactly what it added even if
		/// the per-unit values have since changed.
		/// </summary>
		private float currentArmorBonus;
		private float currentMagicResistBonus;

		[SerializeField]
		private int nearByOpponentHero;

		public int NearByOpponentHero
		{
			get
			{
				return nearByOpponentHero;
			}

			set
			{
				// Example: with armorBonusPerUnit 5, going from 2 to 3 heroes removes 10 armor and
				// then adds 15.
				nearByOpponentHero = value;
				statManager.ChangeStatsByAffecter(ECharacterStat.Armor, -currentArmorBonus, ValueType.Definition);
				statManager.ChangeStatsByAffecter(ECharacterStat.MagicResist, -currentMagicResistBonus, ValueType.Definition);
				currentArmorBonus = armorBonusPerUnit * value;
				currentMagicResistBonus = magicResistPerUnit * value;
				statManager.ChangeStatsByAffecter(ECharacterStat.Armor, currentArmorBonus, ValueType.Definition);
				statManager.ChangeStatsByAffecter(ECharacterStat.MagicResist, currentMagicResistBonus, ValueType.Definition);
			}
		}
		/// <summary>
		/// Starts at 0, matching the zero bonus applied before the first change.
		/// </summary>
		private int lastNearByCount;
		private bool isAlly;
		private AllyManager allyManager;
		private EnemyManager enemyManager;

		#region Init

		protected override void Start()
		{
			base.Start();
			// Party and the manager singletons are cached once; Update reads them every frame.
			isAlly = controller.isAlly;
			allyManager = AllyManager.Instance;
			enemyManager = EnemyManager.Instance;
		}

		#endregion
		#region Set Value
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			armorBonusPerUnit = armorData.GetIndexValue(level);
			magicResistPerUnit = magicResistData.GetIndexValue(level);
		}
		#endregion
		public override void Update()
		{
			// Only horizontal distance is measured; the y position is ignored.
			float center = trans.position.x;
			int count = 0;
			if (isAlly)
			{
				// Reads only the first GetAliveHeroCount entries of ArmyHeroes.
				for (int i = 0, cacheCount = enemyManager.GetAliveHeroCount(); i < cacheCount; i++)
				{
					if (Mathf.Abs(enemyManager.ArmyHeroes[i].GetXPosition() - center) <= horizontalRange)
					{
						count++;
					}
				}
			}
			else
			{
				for (int i = 0, cacheCount = allyManager.GetAliveHeroCount(); i < cacheCount; i++)
				{
					if (Mathf.Abs(allyManager.ArmyHeroes[i].GetXPosition() - center) <= horizontalRange)
					{
						count++;
					}
				}
			}

			// Skip the setter when nothing changed so the stat manager is not touched every frame.
			if (count != lastNearByCount)
			{
				NearByOpponentHero = count;
				lastNearByCount = count;
			}
		}
	}
}
