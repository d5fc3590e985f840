/*
 * Passive range boost: on Start it reads the bonus for the current skill level and gives the same
 * value to the normal attack and the three other Sniper skills.
 */
using UnityEngine;

namespace Gameplay
{
    public class SniperTakeAim : HeroSkill
    {
		[SerializeField] private SingleValueConfig rangeBonusData;
		
		[SerializeField] private SniperNormalAttack normalAttack;
		[SerializeField] private SniperShrapnel skill1;
		[SerializeField] private SniperHeadShot skill2;
		[SerializeField] private SniperAssassinate skill3;

		protected override void Start()
		{
			base.Start();

			// The bonus is read only here in Start; GetSkillStatsOnLevel just forwards to base and
			// passes nothing on.
			float rangeBomus = rangeBonusData.GetIndexValue(skillLevel);
			normalAttack.GetRangeBonus(rangeBomus);
			skill1.GetRangeBonus(rangeBomus);
			skill2.GetRangeBonus(rangeBomus);
			skill3.GetRangeBonus(rangeBomus);
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
		}
	}
}
