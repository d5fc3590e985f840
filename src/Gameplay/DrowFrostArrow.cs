/*
 * A passive that builds a slow from level data and hands it to DrowNormalAttack, which applies it
 * on every arrow hit; it has no effect of its own.
 */
#pragma warning disable 0414, 0108, 0649
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class DrowFrostArrow : HeroSkill
    {
        [Space(20)]
        [Header("Skill Database")]
        [SerializeField]
        private PairValueConfig slowEffectData;
        [SerializeField]
        private DrowNormalAttack normalAttack;

		[SerializeField]
		private SStatEffect slowEffect = new SStatEffect();

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			slowEffect.value = slowEffectData.GetValueAndDurationStats(level).value;
			slowEffect.duration = slowEffectData.GetValueAndDurationStats(level).duration;
		}

		protected override void InitStructDamages()
		{
			// This replaces the normal attack's slow with the one built here, so the attack uses
			// the values from the latest level setup.
			normalAttack.GetSlowEffectFromPassive(slowEffect);
		}
	}
}
