/*
 * Archer attack that fires a single arrow from shotPoint. The arrow is detached from the archer on
 * enable and reparented to it on death.
 */
using UnityEngine;


namespace Gameplay
{
	public class MinionArcherNormalAttack : CreepNormalAttack
	{
		[SerializeField]
		private HorizontalMoveVelocity arrow;
		[SerializeField]
		private Transform shotPoint;
		[SerializeField]
		private float arrowSpeed = 15f;
		[SerializeField]
		private float arrowTimeLife = 3f;

		protected string AtkName
		{
			get 
			{
				// Each read advances the index and wraps: with three names and atkNumber 2, it
				// returns the name at index 0.
				atkNumber = (atkNumber + 1) % strAtkName.Length;

				return strAtkName[atkNumber]; 
			}
		}

		protected void OnEnable()
		{
			InitArrows();
		}

		private void InitArrows()
		{
			arrow.SetParent(null);
		}

		public override void OnTriggerSkill()
		{
			if(!IsAvailable()) { return; }

			FlipRotationOnCast();

			controller.ToCastingState(this);

			StartCooldown();

			SetAnimation();
		}

		public override void ActivateTheFirstAffecter()
		{
			arrow.SetMoveFromPosition(shotPoint.position, trans.localScale.x, arrowSpeed, arrowTimeLife);
		}

		protected override void HandleOnCharacterDie()
		{
			arrow.SetParent(this.transform);
		}
	}
}
