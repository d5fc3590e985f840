/*
 * A damage skill that starts its cooldown the moment it is cast and takes its hit window from
 * Spine animation events. OnTriggerSkill enters the casting state, starts the cooldown and plays
 * the skill's animation. The animation event "1" switches on the first affect sender with a screen
 * shake, and event "2" ends the cast. Receivers take the damage struct and report damage back into
 * totalCausedDamage. OnFinishCausingDamage passes that total to the stat manager and switches the
 * first sender off.
 */
using UnityEngine;
using Spine;

namespace Gameplay {
	public class HeroSkillDamage : HeroSkill {

		[Space(10), Header("Skill Database")]
		[SerializeField]
		protected SingleValueConfig cooldownData;

		[SerializeField]
		protected SingleValueConfig damageData;
		protected float totalCausedDamage;

		[SerializeField] protected AudioSource mainSoundFx;

		[SerializeField] protected SSkillDamages skillDamages = new SSkillDamages();

		[SerializeField] protected SShakeScreenEffect shakeOnHit = new SShakeScreenEffect();


		public override void GetSkillStatsOnLevel(int level) {
			base.GetSkillStatsOnLevel(level);
			// The config clamps the level, so levels past the table end reuse the last cooldown.
			this.cooldown = cooldownData.GetIndexValue(level);
		}

		protected override void InitStructDamages() {
			skillDamages.characterSource = components.HeroStatsManager;
			skillDamages.skillSource = this;
			// Cooldown reduction is applied once, from Start, and GetSkillStatsOnLevel later
			// rewrites cooldown from config.
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
			switch(skillDamages.type) {
				case DamagesType.Physic:
					HandleOnStatsChanged(ECharacterStat.PhysicDamages);
					break;
				case DamagesType.Magic:
					HandleOnStatsChanged(ECharacterStat.MagicDamages);
					break;
			}
		}

		/// <summary>
		/// A damage stat change rebuilds the struct only when it matches this skill's damage type.
		/// A crit stat change refreshes only the crit part via GetCritDamageStruct and keeps the
		/// current base value.
		/// </summary>
		protected override void HandleOnStatsChanged(ECharacterStat statType) {
			switch(statType) {
				case ECharacterStat.PhysicDamages:
					if(skillDamages.type == DamagesType.Physic) {
						skillDamages.value = damageData.GetIndexValue(skillLevel);
						skillDamages = statManager.GetSkillDamageStruct(skillDamages);
					}
					break;
				case ECharacterStat.MagicDamages:
					if(skillDamages.type == DamagesType.Magic) {
						skillDamages.value = damageData.GetIndexValue(skillLevel);
						skillDamages = statManager.GetSkillDamageStruct(skillDamages);
					}
					break;
				case ECharacterStat.CritRate:
				case ECharacterStat.CritDamage:
					skillDamages = statManager.GetCritDamageStruct(skillDamages);
					break;
			}
		}

		public override void OnTriggerSkill() {
			if(!IsAvailable()) return;
			if(controller.isAutoMode) FlipRotationOnCast();
			controller.ToCastingState(this);
			// The cooldown starts at cast time, not when the cast ends, so it runs during the
			// animation.
			StartCooldown();
			SetAnimation();
		}

		public override void ReportTakenDamage(float value) {
			totalCausedDamage += value;
		}

		public override void OnFinishCausingDamage() {
			// The total from this pass is handed over once and then reset. The first sender is
			// switched off even when nothing was hit.
			if(totalCausedDamage > 0) {
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				totalCausedDamage = 0.0f;
			}
			DeactivateTheFirstAffecter();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.ShowMeleeHitFx();
		}

		public override void ActivateTheFirstAffecter() {
			base.ActivateTheFirstAffecter();
			ShakeOnHit();
		}

		public virtual void ShakeOnHit() {
			GameplayEffector.ShakeScreen(shakeOnHit);
		}

		protected virtual void SetAnimation() {
			TrackEntry entryAtk = controller.SetAnimation(CommonStaticFields.GetSkillAnim(skillNumber), AnimationType.Attack, false);
			entryAtk.Event += EntryAtk_Event;
		}

		protected virtual void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e) {
			// Event names are matched as strings: "1" opens the hit window and "2" ends the cast.
			// Any other event name is ignored.
			switch(e.data.name) {
				case "1":
					ActivateTheFirstAffecter();
					break;
				case "2":
					OnFinishCastingSkill();
					break;
			}
		}

		public virtual void PlayMainSfxSound()
		{
			// A missing AudioSource is skipped without error.
			if(mainSoundFx != null)
			{
				SoundManager.PlaySound(mainSoundFx);
			}
		}
	}
}
