/*
 * Tiny's third skill is a leaping slam driven by three animation events. The first event sets a
 * horizontal speed in the facing direction. The second event lands the hero: it stops movement,
 * activates the hit and shows the raising-rock effect. The third event ends the cast. Each target
 * is damaged, pushed from the hero's position, knocked and shown the hit effect.
 */
using UnityEngine;

namespace Gameplay
{
	/// =========================================================
	/// TINY - SKILL 3
	/// =========================================================
	public class TinySkill3 : HeroSkillDamage
	{
		[SerializeField] private SPushEffect pushEffect = new SPushEffect();
		[SerializeField] private SKnockEffect knockEffect = new SKnockEffect();
		[SerializeField] private SpineEffectAnimationEventTrigger fxRaisingRock = null;

		[Header("Sound Effect")]
		[SerializeField] private AudioSource audio_Jump = null;
		[SerializeField] private AudioSource audio_Hit = null;

		[Header("Effect Visual")]
		[SerializeField] private float jumpSpeed = 10f;

		#region INIT:
		protected override void Start()
		{
			base.Start();
			fxRaisingRock.Init();
		}
		#endregion INIT END.


		#region SELECT SKILL - TRIGGER SKILL:
		public override void OnTriggerSkill()
		{
			if (IsAvailable()==false) { return; }
			
			FlipRotationOnCast();
			controller.ToCastingState(this);

			SetAnimation();
			SoundManager.PlaySound(audio_Jump);
			StartCooldown();
		}
		#endregion SELECT SKILL - TRIGGER SKILL END.


		public override void ActivateTheFirstAffecter()
		{
			// Position is read before the base call, so the rock effect sits where the hero was
			// when the landing event fired.
			var hitPoint = trans.position;
			base.ActivateTheFirstAffecter();
			// Zeroing the speed ends the horizontal motion started by Jump.
			controller.DirectionSpeed = 0;
			fxRaisingRock.transform.position = hitPoint;
			fxRaisingRock.SetAnimation(true, "animation", false);
			SoundManager.PlaySound(audio_Hit);
		}
		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			pushEffect.pushPoint = trans.position;
			affectReceiver.GetPushed(pushEffect);
			affectReceiver.GetKnocked(knockEffect);
			affectReceiver.ShowMeleeHitFx();
		}
		private void Jump()
		{
			// E.g. facing left with jumpSpeed 10 gives -10.
			controller.DirectionSpeed = Mathf.Sign(trans.localScale.x) * jumpSpeed;
		}

		protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case EventNameList.NUM_1:
					Jump();
				break;

				case EventNameList.NUM_2:
					ActivateTheFirstAffecter();
				break;

				case EventNameList.NUM_3:
					OnFinishCastingSkill();
				break;
			}
		}
	}

}
