/*
 * Turns a level-indexed damage config and the hero's stats into one damage struct that is applied
 * to every receiver this skill hits. Damage reported back by hits is summed, and the total goes to
 * the stat manager once per damage pass. Setup runs in the base class Start. InitSkill also caches
 * an animation hash. InitStructDamages then seeds the struct and reduces the cooldown. Later stat
 * changes rebuild the struct. OnTriggerSkill only hands the skill to the controller's casting
 * state; it neither starts the cooldown nor plays an animation itself.
 */
using UnityEngine;

namespace Gameplay {
	public class HeroAttackSkill : HeroSkill {
        [Space(20), Header("Skill Database")]
        [SerializeField]
        private SingleValueConfig cooldownData;

        [SerializeField]
        private SingleValueConfig damageData;

		[SerializeField, Space(20), Header("Atk Skill")]
		protected SkillAffectSender atkSender;
		
		protected float totalCausedDamage;

		private int animationHashID;

		private SSkillDamages skillDamages = new SSkillDamages();

        [SerializeField]
		private SShakeScreenEffect shakeOnAtk = new SShakeScreenEffect();

		[Header("Animation Fields")]
		[SerializeField]
		private string animationName = string.Empty;

		protected override void InitSkill() {
			base.InitSkill();
			animationHashID = Animator.StringToHash(animationName);
		}

        public override void GetSkillStatsOnLevel(int level) {
            base.GetSkillStatsOnLevel(level);
            // The config clamps the level into its array, so a level past the last entry reuses
            // the last cooldown value.
            this.cooldown = cooldownData.GetIndexValue(level);
        }

		protected override void InitStructDamages() {
			skillDamages.characterSource = components.HeroStatsManager;
			skillDamages.skillSource = this;
			// Cooldown reduction is applied once, from Start. Any later GetSkillStatsOnLevel call
			// overwrites cooldown with the config value again.
			cooldown = statManager.GetCooldownRedutionStat(cooldown);
			// Seeds the struct by simulating a damage stat change that matches the damage type. A
			// type other than Physic or Magic leaves the value unset until a real stat change
			// arrives.
			if(skillDamages.type == DamagesType.Physic) HandleOnStatsChanged(ECharacterStat.PhysicDamages);
			else if(skillDamages.type == DamagesType.Magic) HandleOnStatsChanged(ECharacterStat.MagicDamages);
		}

		protected override void HandleOnStatsChanged(ECharacterStat statType) {
			switch(statType) {
				case ECharacterStat.PhysicDamages:
				case ECharacterStat.MagicDamages:
				case ECharacterStat.CritRate:
				case ECharacterStat.CritDamage:
					// All four stats rebuild the struct the same way: the base value is read from
					// the config at skillLevel, then the stat manager folds in the hero's stats.
					// skillLevel is 0 until GetSkillStatsOnLevel runs, so the first entry is used
					// before then.
					skillDamages.value = 0;
					skillDamages.value = damageData.GetIndexValue(skillLevel);
					skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    break;
			}
		}

		public override void OnTriggerSkill() {
			if(!IsAvailable()) return;
			if(controller.isAutoMode) FlipRotationOnCast();
			controller.ToCastingState(this);
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.ShowMeleeHitFx();
		}

		public override void ReportTakenDamage(float value) {
			totalCausedDamage += value;
		}

		public override void OnFinishCausingDamage() {
			// Totals of zero or less skip the call. Resetting afterwards keeps one pass's damage
			// out of the next pass.
			if(totalCausedDamage > 0) {
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				totalCausedDamage = 0.0f;
			}
		}

        public virtual void ShakeOnAtk() {
			GameplayEffector.ShakeScreen(shakeOnAtk);
		}
	}
}
