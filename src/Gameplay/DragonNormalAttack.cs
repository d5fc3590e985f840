/*
 * Dragon ranged attack. The attack event launches a detached bullet. When Explose is called, it
 * moves the explosion effect and its affecter to the bullet, matches the effect's scale to the
 * bullet and hides the bullet. Targets take damage only while the explosion effect is active.
 */
using UnityEngine;
using Spine;

using Event = Spine.Event;

namespace Gameplay
{
	public class DragonNormalAttack : CreepSkillDamage
	{
		[SerializeField]
		private HorizontalMoveVelocity bullet;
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

		protected override void Start()
		{
			base.Start();

			bullet.SetParent(null);

			fx_Explose.Init(null, false);
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			if (fx_Explose.IsActive)
			{
				affectReceiver.GetDamaged(skillDamages);
			}
		}

		public override void ActivateTheFirstAffecter()
		{
			bullet.SetMoveFromPosition(firePosition.position, Mathf.Sign(trans.localScale.x), bulletSpeed, bulletTimeLife);
		}

		public override void OnFinishCausingDamage()
		{
			if (totalCausedDamage > 0)
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);

				totalCausedDamage = 0;
			}

			// After life steal is applied, the explosion affecter is turned off so the blast stops
			// hitting.
			exploseAffacter.SetActive(false);
		}

		protected override void SetAnimation()
		{
			var entryAtk1 = animSpine.SetAnimation(0, "Atk1", false);
			entryAtk1.Event += EntryAtk_Event;

		}

		public void Explose()
		{
			var pos = bullet.position;

			fx_Explose.position = pos;
			fx_Explose.SetAnimation(true, "animation", false);

			exploseAffacter.transform.position = pos;
			// Copying the bullet's scale makes the effect mirror the bullet's orientation.
			fx_Explose.localScale = bullet.transform.localScale;
			exploseAffacter.SetActive(true);

			bullet.SetActive(false);
		}
	}
}
