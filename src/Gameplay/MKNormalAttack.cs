/*
 * Melee attack with a power mode toggled by MKGreatGod. Turning it on rebuilds damage from stats,
 * adds the passive's damage bonus and raises life steal. Turning it off rebuilds plain damage and
 * resets life steal. After each hit, the summed damage times the current life steal is applied as
 * a healing buff.
 */
using UnityEngine;

namespace Gameplay
{
	public class MKNormalAttack : NormalMeleeAttack
	{
		private bool isPowerAttack;
		public bool IsPowerAttack
		{
			get
			{
				return isPowerAttack;
			}
			set
			{
				isPowerAttack = value;
				if (isPowerAttack)
				{
					// Damage is rebuilt before the bonus is added, so repeated toggles do not
					// stack the bonus.
					HandleOnStatsChanged(ECharacterStat.PhysicDamages);
					skillDamages.value += damageBonus;
					currentLifeSteal = statManager.CurrentLifeSteal + lifeStealBonus;
				}
				else
				{
					HandleOnStatsChanged(ECharacterStat.PhysicDamages);
					currentLifeSteal = statManager.CurrentLifeSteal;
				}
			}
		}

		private float damageBonus;
		private float lifeStealBonus;
		float currentLifeSteal;
		[SerializeField] private SStatEffect healingEffect = new SStatEffect();

		//================Publish Function==============//
		public void GetPowerFromPassive(float damageBonus, float lifeStealBonus)
		{
			this.damageBonus = damageBonus;
			this.lifeStealBonus = lifeStealBonus;
		}

		public override void OnFinishCausingDamage()
		{
			DeactivateTheFirstAffecter();

			if (totalCausedDamage > 0)
			{
				StealLifeOnCausedDamage(totalCausedDamage);
				MakeHitTargetSound();
				totalCausedDamage = 0;
			}
		}

		private void StealLifeOnCausedDamage(float causedDamage)
		{
			// 200 damage at 0.15 life steal heals 30. The int cast truncates, so totals below 1
			// heal nothing.
			healingEffect.value = (int)(causedDamage*currentLifeSteal);

			if (healingEffect.value > 0)
			{
				statManager.GetBuffs(healingEffect);
			}
		}
	}
}
