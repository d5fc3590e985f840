/*
 * Strike attack whose hits damage and slow the target. Triggering only enters casting; no
 * animation or cooldown is started here.
 */
using UnityEngine;
using Spine;
using DG.Tweening;

using Event = Spine.Event;

namespace Gameplay
{
	public class CreepStrikeAttack : CreepSkill
	{
		public SSkillDamages skillDamages;
		public SStatEffect slowEffect;

		public override void OnTriggerSkill()
		{
			if (!IsAvailable()) { return; }

			FlipRotationOnCast();

			controller.ToCastingState(this);
		}

		#region public virtual functions

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.GetDebuffs(slowEffect);
		}

		#endregion

		public override void RefreshCooldown()
		{
			isReady = true;

			var currentSkill = skillManager.CurrentCastingSkill;

			// Selection runs when nothing is casting, or when the current skill is stoppable and
			// the controller has already left the casting state.
			if(!currentSkill || (currentSkill && controller.currentState != controller.castingState && currentSkill.isStopable))
			{
				skillManager.SelectSkillToCast(statManager.IsSkillLocked);
			}
		}
	}
}
