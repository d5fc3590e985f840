/*
 * Golem melee attack whose hits deal damage, show a hit effect and, on a successful roll, push the
 * target away from the golem.
 */
using UnityEngine;
using Spine;

namespace Gameplay
{
	public class CreepGolemNormalAttack : CreepNormalAttack
	{
		private bool isActivePushEffect;
		[SerializeField]
		protected float pushChance = .1f;
		[SerializeField]
		private SPushEffect pushEffect;

		public override void OnTriggerSkill()
		{
			if (!isReady) { return; }

			FlipRotationOnCast();

			controller.ToCastingState(this);

			SetAnimation();

			StartCooldown();

			// The push roll happens once per attack after casting starts, so every target hit by
			// that swing shares the result.
			isActivePushEffect = CommonStaticFields.IsGetRandom01Result(pushChance);

			if(isActivePushEffect)
			{
				pushEffect.pushPoint = trans.position;
			}
		}

        public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
        {
            affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();

			if(isActivePushEffect)	{ affectReceiver.GetPushed(pushEffect);}
        }
    }
}
