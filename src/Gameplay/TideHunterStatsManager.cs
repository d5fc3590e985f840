/*
 * Boss stats that subtract a flat amount from physical damage after the multiplier, with a floor
 * of 1.
 */
using UnityEngine;


namespace Gameplay
{
	public class TideHunterStatsManager : BossStatsManager
	{
		[SerializeField] private float reducePhysicDamageTaken;
		
		public float ReducePhysicDamageTaken { get => reducePhysicDamageTaken; set => reducePhysicDamageTaken = value; }

		protected override float PhysicDamageTaken(float physicDamage)
		{
			var minusPhysicDamaged = physicDamage * currentStats.PhysicMultiplier - ReducePhysicDamageTaken;
			// E.g. 10 × 1.5 − 20 = −5, which is clamped to 1.
			return minusPhysicDamaged > 1 ? minusPhysicDamaged : 1;
		}
	}
}
