/*
 * Sven's timed self-buff. A cast checks availability, faces the target in auto mode, enters the
 * casting state, plays the skill animation and starts the cooldown. Animation event "1" then
 * starts a coroutine that buffs the hero's own stat manager, switches to skin "2" for the buff
 * duration and then back to "1". Event "2" ends the cast. Dying or Die stops the coroutine and
 * restores the normal skin.
 */
using System.Collections;
using UnityEngine;

namespace Gameplay
{
    public class SvenGodStrength : HeroSkill
    {
		[Space(20)]

		[Header("Skill Database")]
		[SerializeField]private SingleValueConfig cooldownData;
		[SerializeField] private PairValueConfig attackSpeedBuffData;
		[Space(20)]
		[SerializeField] private SStatEffect physicDamageBuffs;
		private IEnumerator godStregnthCoroutine;

		[Header("Effect Visual")]
		[SerializeField] ParticleSystem effectVisual;
		[SerializeField] GameObject inTransformFX;
		[SerializeField] SpineEffectAnimationEventTrigger spineFxUlti;
		[SerializeField] SShakeScreenEffect shakeOnTransform;
		[SerializeField] SDarkScreenEffect darkEffect;

		[Header("Sound Effect")]
		[SerializeField] AudioSource audio_GodStrength;

		protected override void InitSkill()
		{
			base.InitSkill();

			spineFxUlti.Init(false);
		}

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			// This is the raw table cooldown; InitStructDamages passes cooldown through the stat
			// manager's cooldown reduction.
			cooldown = cooldownData.GetIndexValue(level);
			// Both the value and the duration of the self-buff come from attackSpeedBuffData for
			// the same level.
			physicDamageBuffs.value = attackSpeedBuffData.GetValueAndDurationStats(level).value;
			physicDamageBuffs.duration = attackSpeedBuffData.GetValueAndDurationStats(level).duration;
		}
		protected override void InitStructDamages()
		{
			// Only the cooldown is adjusted here; this skill builds no damage data.
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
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
            effectVisual.gameObject.SetActive(true);

			// show effect transform
			GameplayEffector.ShowDarkScreenEffect(darkEffect);

			StartCooldown();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetBuffs(physicDamageBuffs);
		}

		protected override void HandleOnCharacterDie()
		{
			base.HandleOnCharacterDie();

			StopTransformCoroutine();
		}

		#region Effect Visual

		// gọi bởi skill animation event
		public override void ActivateTheFirstAffecter()
		{
			godStregnthCoroutine = DoGetGodStrengthCoroutine();
			StartCoroutine(godStregnthCoroutine);
		}

		IEnumerator DoGetGodStrengthCoroutine()
		{
			SoundManager.PlaySound(audio_GodStrength);
			// mạnh lên
			float duration = physicDamageBuffs.duration;
			AffectOnTarget(statManager);
			CommonStaticFields.ChangeSkin(anim, "2");

			// hiệu ứng lên mạnh
			GameplayEffector.ShakeScreen(shakeOnTransform);
			inTransformFX.SetActive(true);
			spineFxUlti.SetActive(true);
			spineFxUlti.SetAnimation("animation", false);

			// Waits frame by frame until the buff duration has elapsed. For example, a 5 s buff at
			// 60 fps takes about 300 frames.
			while (duration > 0)
			{
				duration -= Time.deltaTime;
				yield return null;
			}

			effectVisual.gameObject.SetActive(true);

			// Half a second after the effect visual is shown again, the normal skin returns and
			// the transform effect hides.
			yield return CommonStaticFields.WaitForSeconds(0.5f);

			CommonStaticFields.ChangeSkin(anim, "1");
			inTransformFX.SetActive(false);
		}

		void StopTransformCoroutine()
		{
			// This is non-null after the first activation. It is not cleared when the coroutine
			// ends, so a later death still hides the effect and resets the skin to "1".
			if (godStregnthCoroutine != null)
			{
				StopCoroutine(godStregnthCoroutine);
				inTransformFX.SetActive(false);
				CommonStaticFields.ChangeSkin(anim, "1");
			}
		}

		public override void Die()
		{
			base.Die();
			StopTransformCoroutine();
		}
		#endregion

		#region Anim Event
		protected virtual void SetAnimation()
		{
			var atkENtry = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
			atkENtry.Event += EntryAtk_Event;
		}

		protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.Data.name)
			{
				case "1":
					ActivateTheFirstAffecter();
					break;
				case "2":
					OnFinishCastingSkill();
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
