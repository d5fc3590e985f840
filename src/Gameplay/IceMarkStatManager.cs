/*
 * Stats for a creep that loses one health per hit whatever the incoming damage, stops counting at
 * zero health, and ignores buffs, debuffs and the out-of-health hook.
 */
using UnityEngine;


namespace Gameplay
{
	public class IceMarkStatManager : CreepStatsManager
	{
		public override CharacterBaseStats CurrentStats { get => currentStats; set => currentStats = value; }

		public override void GetDamaged(SSkillDamages skillDamages)
		{
			if (currentStats.Health == 0) { return; }
			
			MinusHealth(1); 
			ShowHealthText(CommonStaticFields.normalHealthText, 1, TextHealthHeight);
		}

		protected override void OnRunOutOfHeal() { }
		
		public override void GetDebuffs(SStatEffect receivedDebuff)
		{
		}

		public override void GetBuffs(SStatEffect receivedBuff)
		{
		}
	}
}
