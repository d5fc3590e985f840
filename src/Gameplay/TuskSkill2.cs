/*
 * Tusk's second skill is a punch. The cast starts a cooldown and an animation, and activation
 * shakes the screen. Each target is damaged, stunned for a level-based time, pushed, shown the hit
 * effect and given the punch sound.
 */
using UnityEngine;

namespace Gameplay
{
	/// =========================================================
	/// TUSK - SKILL 2
	/// =========================================================
	public class TuskSkill2 : HeroSkillDamage
	{
		[SerializeField] private SBadEffect stunEffect = new SBadEffect();
		[SerializeField] private SingleValueConfig stunData = null;
		[SerializeField] private SPushEffect pushEffect = new SPushEffect();

		[SerializeField] private AudioSource audio_Punch = null;

		#region INIT:
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			stunEffect.duration = stunData.GetIndexValue(level);
		}
		#endregion INIT END.
		

		#region SELECT SKILL - TRIGGER SKILL:
		public override void OnTriggerController()
		{
			// Routes the press through the controller with this skill's id instead of casting
			// directly.
			controller.OnPointerDownSkill(CommonStaticFields.GetSkillId(skillNumber));
		}
		public override void OnTriggerSkill()
		{
			if (IsAvailable()==false) { return; }
			
			FlipRotationOnCast();
			controller.ToCastingState(this);

			SetAnimation();
			StartCooldown();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.GetBadEffect(stunEffect);
			// The push origin uses the hero's x with y set to 0, so the hero's height does not
			// change it.
			pushEffect.pushPoint = new Vector2(trans.position.x, 0);
			affectReceiver.GetPushed(pushEffect);
			affectReceiver.ShowMeleeHitFx();
			SoundManager.PlaySound(audio_Punch);
		}

		#endregion SELECT SKILL - TRIGGER SKILL END.

		public override void ActivateTheFirstAffecter()
		{
			base.ActivateTheFirstAffecter();
			GameplayEffector.ShakeScreen(shakeOnHit);
		}
	}
}
