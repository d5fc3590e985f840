/*
 * Homing projectile reused from the skill's pool. Init binds it to the skill and speed and hides
 * it. HitTarget places it at the start point with a target and list index and shows it. Update
 * steers the rigidbody toward the target each frame and flips the visual to face it. Once
 * horizontal distance drops below 0.3, or the target is null, it reports its index to the skill
 * and hides itself, which frees it for reuse.
 */
using UnityEngine;

namespace Gameplay.Necro
{
	public class DeathEnergyProjectile : MonoBehaviour
	{

		[SerializeField]
		private Rigidbody2D rigid2d;

		[SerializeField]
		private Transform trans;
		[SerializeField]
		private Transform visual;

		private int index;
		private float flySpeed;
		private ISkillAffectReceiver target;
		private NecroDeathEnergy necroDeathEnergy;

		public void Init(NecroDeathEnergy skill, float flySpeed)
		{
			necroDeathEnergy = skill;
			this.flySpeed = flySpeed;
			this.gameObject.SetActive(false);
		}

		public bool IsActive()
		{
			// An inactive projectile counts as free for the pool.
			return gameObject.activeInHierarchy;
		}

		public void HitTarget(ISkillAffectReceiver target, int index, Transform startPoint)
		{
			this.index = index;
			this.target = target;
			trans.position = startPoint.position;
			gameObject.SetActive(true);
		}

		void Update()
		{
			if (target != null)
			{
				MoveToTarget();
				// Arrival only checks x; a vertical gap does not stop it.
				if (RangeToTarget() < 0.3f)
				{
					OnReachTarget();
				}
			}
			else
			{
				// With no target it reports at once and returns to the pool.
				OnReachTarget();
			}
		}

		private void OnReachTarget()
		{
			necroDeathEnergy.OnProjectileReachTarget(index);
			gameObject.SetActive(false);
		}

		private void MoveToTarget()
		{
			// Velocity follows the full 2D direction, set anew each frame.
			rigid2d.velocity = DirectionToTarget() * flySpeed;
			visual.localScale = new Vector3(target.Trans.position.x > trans.position.x ? 1 : -1, 1, 1);
		}

		private float RangeToTarget()
		{
			return Mathf.Abs(trans.position.x - target.Trans.position.x);
		}

		private Vector2 DirectionToTarget()
		{
			return (target.Trans.position - trans.position).normalized;
		}
	}
}
