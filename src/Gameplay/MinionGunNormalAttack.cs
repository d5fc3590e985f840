/*
 * Gun attack that fires an invisible, short-lived bullet from shotPoint in the direction of the
 * creep's facing scale. The bullet is detached on enable so it flies in world space, and it is
 * reparented to the creep on death.
 */
using UnityEngine;
using Spine;

using Event = Spine.Event;

namespace Gameplay
{
	public class MinionGunNormalAttack : CreepNormalAttack
	{
		[SerializeField]
		private HorizontalMoveVelocity invisibleBullet;
		[SerializeField]
		private Transform shotPoint;
		[SerializeField]
		private float bulletSpeed = 35f;
		[SerializeField]
		private float arrowTimeLife = 0.3f;

		protected void OnEnable()
		{	
			invisibleBullet.SetParent(null);
		}

		public override void ActivateTheFirstAffecter()
		{
			invisibleBullet.SetMoveFromPosition(shotPoint.position, trans.localScale.x, bulletSpeed, arrowTimeLife);
		}

		protected override void HandleOnCharacterDie()
		{
			invisibleBullet.SetParent(this.transform);
		}
	}
}
