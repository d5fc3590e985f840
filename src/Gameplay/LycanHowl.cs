/*
 * Damage skill whose cast plays a howl: animation event "1" triggers the Spine howl effect and
 * main sound, and event "2" ends the cast. The hit sound is added after the base first-affecter
 * step. A cast is ignored while the cooldown is not ready.
 */
using UnityEngine;

namespace Gameplay
{
	public class LycanHowl : HeroSkillDamage
	{
		[Header("Effect Visual")]
		[SerializeField] private SpineEffectAnimationEventTrigger fx_Howl;
		[SerializeField] private AudioSource soundHitFx;

		protected override void Start()
		{
			base.Start();
			// The Spine effect must be initialised before InvokeHowl can play its animation.
			fx_Howl.Init();
		}

		public override void OnTriggerSkill()
		{
			if (!isReady)
			{
				return;
			}

			if (controller.isAutoMode)
			{
				FlipRotationOnCast();
			}

			controller.ToCastingState(this);
			SetAnimation();

			StartCooldown();
		}

		//======================Animation Event==============================//
		protected void InvokeHowl()
		{
			fx_Howl.SetAnimation(true, "animation");
			SoundManager.PlaySound(mainSoundFx);
		}

		protected override void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case "1":
					InvokeHowl();
					break;
				case "2":
					OnFinishCastingSkill();
					break;
			}
		}

		public override void ActivateTheFirstAffecter()
		{
			base.ActivateTheFirstAffecter();
			SoundManager.PlaySound(soundHitFx);
		}
	}
}
