/*
 * Passive with no cast: on each level change it passes that level's stun chance and duration to
 * the linked normal attack.
 */
using UnityEngine;

namespace Gameplay
{
	public class TinyPassive : HeroSkill
	{
		[SerializeField] private TinyNormalMeleeAttack normalAttack = null;
		[SerializeField] private SingleValueConfig stunDurationData = null;
		[SerializeField] private SingleValueConfig stunRateData = null;
		public override void GetSkillStatsOnLevel(int level)
		{
			normalAttack.GetStunEffectData(stunRateData.GetIndexValue(level),
				stunDurationData.GetIndexValue(level));
		}
	}
}
