/*
 * Tusk's fourth skill throws an ice projectile. The projectile is detached from the hero at start.
 * On activation it is launched from the hero in the facing direction with bulletSpeed and
 * bulletLifeTime, together with screen shake and an ice effect. Targets hit are damaged, stunned
 * for a level-based duration and shown the hit effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace Gameplay
{
	/// =========================================================
	/// TUSK - SKILL 4
	/// =========================================================
	public class TuskSkill4 : HeroSkillDamage
	{
		[SerializeField] private SBadEffect stunEffect = new SBadEffect();
		[SerializeField] private SingleValueConfig stunData = null;
		[SerializeField] private HorizontalMoveVelocity affecter = null;
		[SerializeField] private SpineEffectAnimationEventTrigger fxIce = null;

		[SerializeField] private float bulletSpeed = 10f;
		[SerializeField] private float bulletLifeTime = 0.5f;

		[SerializeField] private AudioSource audio_Punch = null;

		#region INIT:
		protected override void Start()
		{
			base.Start();
			// Unparented so the projectile travels independently of the hero.
			affecter.SetParent(null);
			fxIce.Init();
		}
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			stunEffect.duration = stunData.GetIndexValue(level);
		}
		#endregion INIT END.
		
		#region SELECT SKILL - TRIGGER SKILL:
		public override void OnTriggerSkill()
		{
			if (IsAvailable()==false) { return; }
			
			FlipRotationOnCast();
			controller.ToCastingState(this);

			StartCooldown();
			SetAnimation();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.GetBadEffect(stunEffect);
			affectReceiver.ShowMeleeHitFx();
		}
		#endregion SELECT SKILL - TRIGGER SKILL END.

		public override void ActivateTheFirstAffecter()
		{
			ShakeOnHit();
			ThrowTheAffecter();
			ThrowIceEffect();
		}
		private void ThrowIceEffect()
		{
			fxIce.position = trans.position;
			// Only the sign of scale.x is used, so the effect mirrors with the facing but keeps
			// unit size regardless of the hero's scale.
			fxIce.localScale = new Vector3(Mathf.Sign(trans.localScale.x), 1, 1);
			fxIce.SetAnimation(true, "animation", false);
			SoundManager.PlaySound(audio_Punch);
		}
		private void ThrowTheAffecter()
		{
			affecter.SetMoveFromPosition(trans.position, trans.localScale.x, 
				bulletSpeed, bulletLifeTime);
		}
	}
}
