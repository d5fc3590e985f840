/*
 * Fires a cannonball for the creep's normal attack. The attack event launches the detached bullet.
 * When Explose is called, it moves the explosion effect and its affecter to the bullet and hides
 * the bullet. Hits count only while the explosion effect is active, and each shot rolls once to
 * decide whether its hits also push.
 */
using UnityEngine;
using Spine;

using Event = Spine.Event;

namespace Gameplay
{
	public class CreepCannonNormalAttack : CreepNormalAttack
	{
		[SerializeField]
		private HorizontalMoveVelocity cannonBullet;
		[SerializeField]
		private Transform firePosition;
		[SerializeField]
		private float bulletSpeed;
		[SerializeField]
		private float bulletTimeLife;

		[SerializeField]
		private SpineEffectAnimationEventTrigger fx_Explose;
		[SerializeField]
		private SkillAffectSender exploseAffacter;

		private bool isActivePush;
		[SerializeField]
		private SPushEffect pushEffect;
		[SerializeField]
		private float activePushChance = 1f;

		protected override void Start()
		{
			base.Start();

			// Detaching the bullet lets it fly in world space instead of following the creep.
			cannonBullet.SetParent(null);

			fx_Explose.Init(null, false);
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			if(fx_Explose.IsActive)
			{
				affectReceiver.GetDamaged(skillDamages);

				if(isActivePush)	{ affectReceiver.GetPushed(pushEffect); }
			}
		}

		public override void ActivateTheFirstAffecter()
		{
			isActivePush = CommonStaticFields.IsGetRandom01Result(activePushChance);

			if(isActivePush)
			{
				// The push originates from the creep's position at firing, not from the explosion
				// point.
				pushEffect.pushPoint = trans.position;
			}

			cannonBullet.SetMoveFromPosition(firePosition.position, Mathf.Sign(trans.localScale.x), bulletSpeed, bulletTimeLife);
		}
		
		public override void OnFinishCausingDamage()
		{
			if(totalCausedDamage > 0)
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);

				totalCausedDamage = 0;
			}

			// Turning off the explosion affecter ends the blast's damage window.
			exploseAffacter.SetActive(false);
		}

		protected override void SetAnimation()
		{
			var entryAtk1 = animSpine.SetAnimation(0, "Atk1", false);
			entryAtk1.Event += EntryAtk_Event;
		}

		public void Explose()
		{
			var pos = cannonBullet.position;

			fx_Explose.position = pos;
			fx_Explose.SetAnimation(true, "animation", false);

			exploseAffacter.transform.position = pos;
			exploseAffacter.SetActive(true);

			cannonBullet.SetActive(false);
		}
	}
}
