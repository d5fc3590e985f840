/*
 * Tiny's first skill is an availability-gated cast that starts a cooldown and plays an attack
 * animation. The animation's first event shows the punch effect and sound, and its second event
 * ends the cast. Each target takes damage, a stun, a knock and the melee hit effect.
 */
using UnityEngine;

namespace Gameplay
{
	/// =========================================================
	/// TINY - SKILL 1
	/// =========================================================
	public class TinySkill1 : HeroSkillDamage
	{
		/// <summary>
		/// Stun duration here is the serialized value; no level data changes it in this class.
		/// </summary>
		[SerializeField] private SBadEffect stunEffect = new SBadEffect();
		[SerializeField] private SKnockEffect knockEffect = new SKnockEffect();
		[SerializeField] private SpineEffectAnimationEventTrigger fx_Skill1 = null;
		[SerializeField] private Transform raisePosition = null;

		[Header("Sound Effect")]
		[SerializeField] private AudioSource audio_Punch = null;

		#region INIT:
		protected override void Start()
		{
			base.Start();
			fx_Skill1.Init();
		}
		#endregion INIT END.


		#region SELECT SKILL - TRIGGER SKILL:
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
			affectReceiver.GetKnocked(knockEffect);
			affectReceiver.ShowMeleeHitFx();
		}
		#endregion SELECT SKILL - TRIGGER SKILL END.

		
		public void ActivateEffectVision()
		{
			// The effect appears at raisePosition and copies the hero's scale, so it mirrors when
			// the hero faces the other way.
			fx_Skill1.position = raisePosition.position;
			fx_Skill1.localScale = trans.localScale;
			fx_Skill1.SetAnimation(true, "animation", false);
			
			SoundManager.PlaySound(audio_Punch);
		}
		protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case EventNameList.NUM_1:
					ActivateEffectVision();
				break;

				case EventNameList.NUM_2:
					OnFinishCastingSkill();
				break;
			}
		}
	}

}
