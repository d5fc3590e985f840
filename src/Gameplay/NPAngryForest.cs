/*
 * Sends a deer across the screen. Receivers it affects take the base damage, a stun, and a push
 * away from the deer's position at the moment of the hit. The deer starts 10 units outside the
 * background boundary on the caster's own side: allies start past the left edge moving right,
 * enemies past the right edge moving left. It is detached at Start, then hidden and reparented on
 * death.
 */
using UnityEngine;

namespace Gameplay
{
	public class NPAngryForest : HeroSkillDamage
	{
		[SerializeField]
		private SingleValueConfig stunData;

		[SerializeField]
		private NPDeer deer;

		[SerializeField]
		private SPushEffect pushEffect = default(SPushEffect);

		[SerializeField]
		private SBadEffect stunEffect = default(SBadEffect);

		[SerializeField]
		private float deerTimeLife = 4f;

		[SerializeField]
		private float deerSpeed = 30f;

		#region Init

		protected override void Start()
		{
			base.Start();
			deer.SetParent(null);
		}

		#endregion
		#region Set Value

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			stunEffect.duration = stunData.GetIndexValue(level);
			// The camera shake lasts as long as the deer runs.
			shakeOnHit.duration = deerTimeLife;
		}
		#endregion
		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			base.AffectOnTarget(affectReceiver);

			affectReceiver.GetBadEffect(stunEffect);
			// The push origin is refreshed on every hit because the deer keeps moving.
			pushEffect.pushPoint = deer.position;
			affectReceiver.GetPushed(pushEffect);
		}

		public override void ActivateTheFirstAffecter()
		{
			//Trigger deer go;
			var posiStart = controller.isAlly ? new Vector3(BackgroundBoundaries.Left - 10, trans.position.y, 0) : new Vector3(BackgroundBoundaries.Right + 10, trans.position.y, 0);
			// Direction +1 is rightward for allies; -1 is leftward for enemies.
			var direct = controller.isAlly ? 1 : -1;
			deer.SetMoveFromPosition(posiStart, direct, deerSpeed, deerTimeLife);
			ShakeOnHit();
			PlayMainSfxSound();
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			// Hide the deer before reparenting so it stops moving with the dead hero.
			deer.SetActive(false);
			deer.SetParent(transform);
		}
	}
}
