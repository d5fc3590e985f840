/*
 * Fires the dark mage's projectile. The bullet is detached at Start and launched from firePosition
 * with speed and timeLife when the affecter activates, using the raw scale.x as its direction.
 */
using UnityEngine;


namespace Gameplay
{
	public class CreepDarkMageSkill1 : CreepSkillDamage
	{
		[SerializeField]
		private VenomNormalBullet bullet;
		[SerializeField]
		private Transform firePosition;
		[SerializeField]
		private float speed = 15f;
		[SerializeField]
		private float timeLife = 1f;

		protected override void Start()
		{
			base.Start();

			bullet.SetParent(null);
		}

        public override void ActivateTheFirstAffecter()
        {
            bullet.SetMoveFromPosition(firePosition.position, trans.localScale.x, speed, timeLife);
        }
    }
}
