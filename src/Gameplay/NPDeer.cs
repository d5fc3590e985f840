/*
 * Horizontal mover whose visual is never rotated to match its direction.
 */
using UnityEngine;

namespace Gameplay
{
	public class NPDeer : HorizontalMoveVelocity
	{
		[SerializeField]
		private SpineEffectAnimationEventTrigger spineDeer;

		protected override void RotateVisualInDirection(int rotation)
		{
		}
	}
}
