/*
 * Tusk's first skill rolls the hero as an ice ball. Casting starts the cooldown and a slow roll at
 * a third of rollSpeed. The first animation event raises the roll to full speed and starts the ice
 * ball effect, the looping sound and the dark screen. No animation event ends the cast; it ends
 * when OnIceBallBroke is called, which finishes through the controller and swaps the loop sound
 * for the break sound. Targets are damaged and stunned for a level-based duration.
 */
using UnityEngine;

namespace Gameplay
{
	/// =========================================================
	/// TUSK - SKILL 1
	/// =========================================================
	public class TuskSkill1 : HeroSkillDamage
	{
		[SerializeField] private SBadEffect stunEffect = new SBadEffect();
		[SerializeField] private SingleValueConfig stunData = null;
		[SerializeField] private SpineEffectAnimationEventTrigger fxIceBall = null;
		
		[SerializeField] private float rollSpeed = 3f;
		[SerializeField] private SDarkScreenEffect darkEffect = new SDarkScreenEffect();

		[SerializeField] private AudioSource audio_RollingLoop = null;
		[SerializeField] private AudioSource audio_BallBreak = null;

		#region INIT:
		protected override void Start()
		{
			base.Start();
			fxIceBall.Init(false);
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
			StartToRoll();
		}
		#endregion SELECT SKILL - TRIGGER SKILL END.

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.GetBadEffect(stunEffect);
		}

		private void StartToRoll()
		{
			// With rollSpeed 3 this is 1 when facing right and -1 when facing left.
			controller.DirectionSpeed = rollSpeed * Mathf.Sign(trans.localScale.x)/3f;
			SetAnimation();
		}

		private void ActivateEffectVision()
		{
			controller.DirectionSpeed = rollSpeed * Mathf.Sign(trans.localScale.x);
			fxIceBall.SetAnimation(true, "animation", false);
			SoundManager.PlaySound(audio_RollingLoop);
			GameplayEffector.ShowDarkScreenEffect(darkEffect);
		}

		public void OnIceBallBroke()
		{
			controller.OnFinishCastingSkill(keepAttackChanceOnAutoMode);
			SoundManager.PlaySound(audio_BallBreak);
			SoundManager.StopSound(audio_RollingLoop);
		}

		/// <summary>
		/// Death also halts the roll and silences the loop.
		/// </summary>
		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			controller.StopMoving();
			SoundManager.StopSound(audio_RollingLoop);
		}

		/// <summary>
		/// Replaces the base finish: it only stops movement and loops the idle animation.
		/// </summary>
		public override void OnFinishCastingSkill()
		{
			controller.StopMoving();
			controller.SetAnimation("Idle", AnimationType.None, true);
		}

		protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case EventNameList.NUM_1:
					ActivateEffectVision();
				break;
			}
		}
	}
}
