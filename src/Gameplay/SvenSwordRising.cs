/*
 * Sven's sword burst. The activation event places a sword effect one unit in front of the hero,
 * mirrored to its facing. A coroutine then shakes the screen, waits 0.1 s, plays the sound and
 * runs the base damage activation.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
	public class SvenSwordRising : HeroSkillDamage
    {
		[SerializeField] private SpineEffectAnimationEventTrigger fxSwords;

		[Header("Sound Effect")]
		[SerializeField] AudioSource audio_SwordRising;

		protected override void InitSkill()
		{
			base.InitSkill();

			fxSwords.Init(null, false);
		}

		public override void OnTriggerSkill()
		{
			if (!IsAvailable())
				return;

			if (controller.isAutoMode)
			{
				FlipRotationOnCast();
			}

			controller.ToCastingState(this);
			SetAnimation();
			StartCooldown();
		}

		public override void ActivateTheFirstAffecter()
		{
			// Spawn Fx and Call  Hit();
			fxSwords.localScale = trans.localScale;
			// For example, a hero at x=4 facing left (scale.x -1) gets the effect at x=3, at the
			// same y and z=0.
			fxSwords.position = new Vector3(trans.position.x + 1 * Mathf.Sign(trans.localScale.x), trans.position.y, 0);
			fxSwords.SetActive(true);
			fxSwords.SetAnimation("animation", false);

			StartCoroutine(DoRisingSwordCoroutine());
		}

		IEnumerator DoRisingSwordCoroutine()
		{
			ShakeOnHit();
			yield return CommonStaticFields.WaitForSeconds(0.1f);
			SoundManager.PlaySound(audio_SwordRising);
			CallBaseActivateTheFirstAffecter();
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();

			fxSwords.SetParent(transform);
		}

		void CallBaseActivateTheFirstAffecter()
		{
			base.ActivateTheFirstAffecter();
		}
	}
}
