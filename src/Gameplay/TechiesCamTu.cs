/*
 * Techies' self-blast. The activation runs the base damage, damages Techies himself by a
 * level-based amount and plays the blast effect at his position. Every target hit is also
 * silenced.
 */
using Spine;
using UnityEngine;
using Event = Spine.Event;

namespace Gameplay
{
	public class TechiesCamTu : HeroSkillDamage
    {
		[SerializeField] private SingleValueConfig silentDurationData;
		[SerializeField] private SBadEffect silentEffect;
		[SerializeField] private SingleValueConfig healLostData;    // editor scale 1
		[SerializeField] private SSkillDamages minusHealth;
		[SerializeField] private float originRange;

		[SerializeField] private SpineEffectAnimationEventTrigger fxBoom;

		protected override void Start()
		{
			base.Start();
			fxBoom.Init(null, false);
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);

			silentEffect.duration = silentDurationData.GetIndexValue(level);
			minusHealth.value = healLostData.GetIndexValue(level);
		}

		public void BonusExploseRange(float rangeBonus)
		{
			// The box width is origin plus bonus, with a fixed height of 5. For example, origin 3
			// and bonus 1.5 give 4.5 by 5. Calling again replaces the size instead of stacking.
			affectSenders[0].GetComponent<BoxCollider2D>().size = new Vector2(originRange + rangeBonus, 5);
		}

		// override to add bad effection
		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			base.AffectOnTarget(affectReceiver);
			affectReceiver.GetBadEffect(silentEffect);
		}

		public override void ActivateTheFirstAffecter()
		{
			base.ActivateTheFirstAffecter();
			// Self-damage goes through the hero's own stat manager, using the level-based
			// minusHealth.
			statManager.GetDamaged(minusHealth);
			fxBoom.position = trans.position;
			fxBoom.SetAnimation(true, "animation", false);
		}
	}
}
