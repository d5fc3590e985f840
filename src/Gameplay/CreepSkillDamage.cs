/*
 * Base for creep skills that deal damage. Setup binds the damage struct to the creep and skill,
 * applies cooldown reduction to delayCasting and builds damage for the skill's type. A cast flips
 * toward the target, enters casting, plays the skill animation and starts the cooldown. Spine
 * event "1" activates the first affecter with a screen shake, and event "2" ends the cast. Damage
 * reported by receivers accumulates until OnFinishCausingDamage turns it into life steal and
 * closes the affecter.
 */
using UnityEngine;

namespace Gameplay
{
	/*
	 * Skill nào trong game cũng đều gây ra damage lên kẻ thù 
	 * Hàm kế thừa class này đều có các biến và hàm dùng chung như: gửi thông tin damage cho affectSender, tính toán hấp thú máu từ damage
	 */
	public class CreepSkillDamage : CreepSkill
	{
        protected float totalCausedDamage;
		[SerializeField]
        protected SSkillDamages skillDamages;

		[SerializeField]
		private SShakeScreenEffect shakeOnHit;

		protected override void InitStructDamages()
		{
            skillDamages.characterSource = components.CreepStatsManager;
            skillDamages.skillSource = this;

			delayCasting = statManager.GetCooldownRedutionStat(delayCasting);

            // Types other than Physic and Magic get no damage computed here.
            switch (skillDamages.type)
            {
                case DamagesType.Physic:
					HandleOnStatsChanged(ECharacterStat.PhysicDamages);
					
					break;
                case DamagesType.Magic:
					HandleOnStatsChanged(ECharacterStat.MagicDamages);
					break;
            }
		}

        protected override void HandleOnStatsChanged(ECharacterStat statType)
        {
            switch (statType)
            {
                case ECharacterStat.PhysicDamages:
                    if (skillDamages.type == DamagesType.Physic)
                    {
                        skillDamages.value = 0;
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    }
                    break;
                case ECharacterStat.MagicDamages:
                    if (skillDamages.type == DamagesType.Magic)
                    {
                        skillDamages.value = statManager.CurrentPhysicDamage;
                        skillDamages = statManager.GetSkillDamageStruct(skillDamages);
                    }
                    break;
                case ECharacterStat.CritRate:
                case ECharacterStat.CritDamage:
					// A crit stat change rebuilds the struct whatever the damage type.
					skillDamages = statManager.GetCritDamageStruct(skillDamages);
                    break;
            }
        }

		public override void OnTriggerSkill()
		{
			if(!IsAvailable()) { return; }

			FlipRotationOnCast();

			controller.ToCastingState(this);

			SetAnimation();

			StartCooldown();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
            affectReceiver.ShowMeleeHitFx();
		}	

		public override void ReportTakenDamage(float value)
		{
			// Reports add up across all hits of a cast; OnFinishCausingDamage consumes the total
			// and resets it.
			totalCausedDamage += value;
		}

		public override void ActivateTheFirstAffecter()
		{
			base.ActivateTheFirstAffecter();

			ShakeOnHit();
		}

		public override void OnFinishCausingDamage()
		{
			// Life steal is skipped when no damage was dealt.
			if(totalCausedDamage > 0)
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				totalCausedDamage = 0;
			}

            DeactivateTheFirstAffecter();
		}

		public virtual void ShakeOnHit()
		{
			GameplayEffector.ShakeScreen(shakeOnHit);
		}

		protected virtual void SetAnimation()
		{
			var entryAtk = animSpine.SetAnimation(0, CommonStaticFields.GetSkillAnim(skillNumber), false);
			// Subscribing to this entry's events routes the animation's "1" and "2" markers to
			// EntryAtk_Event.
			entryAtk.Event += EntryAtk_Event; 
		}

		protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e)
		{
			switch(e.data.name)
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
	}
}
