/*
 * Techies passive that stores the level's range bonus and, on Start, adds it to the blast range of
 * the mine, bomb and self-blast skills.
 */
using UnityEngine;

namespace Gameplay
{
    public class TechiesPassive : HeroSkill
    {
		[SerializeField] private SingleValueConfig rangeBonusData;
		float rangeBonus;

		[SerializeField] private TechiesDiaLoi skill1;
		[SerializeField] private TechiesBomBi skill2;
		[SerializeField] private TechiesCamTu skill3;

		public override void GetSkillStatsOnLevel(int level)
		{
			// Base is not called here, so this only sets the bonus.
			rangeBonus = rangeBonusData.GetIndexValue(level);
		}

		protected override void Start()
		{
			base.Start();

			skill1.BonusExploseRange(rangeBonus);
			skill2.BonusExploseRange(rangeBonus);
			skill3.BonusExploseRange(rangeBonus);
		}
	}
}
