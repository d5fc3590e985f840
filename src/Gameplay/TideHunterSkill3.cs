/*
 * Tide Hunter's third skill is a cast gated by availability that starts a cooldown, darkens the
 * screen and plays an attack animation whose events drive the rest. The first animation event
 * places the ultimate effect on the hero and plays the explosion sound, and the second event ends
 * the cast. Each affected target takes the skill damage and a stun whose duration is read per
 * level from stunData.
 */
using UnityEngine;

namespace Gameplay
{
	/// =========================================================
	/// TIDE HUNTER - SKILL 3
	/// =========================================================
	public class TideHunterSkill3 : HeroSkillDamage
	{
		[SerializeField] private SBadEffect stunEffect = new SBadEffect();
		[SerializeField] private SingleValueConfig stunData = null;
		[SerializeField] private SpineEffectAnimationEventTrigger fx_Ulti = null;
		
		[Header("Effect Visual")]
		[SerializeField] private SDarkScreenEffect darkSceenEffect = new SDarkScreenEffect();

		[SerializeField] private AudioSource audio_Explose = null;

		#region INIT:
		protected override void Start()
		{
			base.Start();
			fx_Ulti.Init();
		}
		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			// Stun length is looked up for the new level after the base level setup has run.
			stunEffect.duration = stunData.GetIndexValue(level);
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
			
			GameplayEffector.ShowDarkScreenEffect(darkSceenEffect);
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.GetBadEffect(stunEffect);
		}
		#endregion SELECT SKILL - TRIGGER SKILL END.
		
		public void ActivateEffectVision()
		{
			fx_Ulti.position = trans.position;
			fx_Ulti.SetAnimation(true, "animation", false);
			
			SoundManager.PlaySound(audio_Explose);
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();
			// On death the effect object is put back under this skill's transform.
			fx_Ulti.SetParent(transform);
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
