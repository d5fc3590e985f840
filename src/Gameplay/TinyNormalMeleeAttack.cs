/*
 * Tiny's basic melee attack is always available, cycles through its attack clips and hit sounds,
 * and rolls a stun chance once per swing. The attack animation's first event activates the hit
 * with screen shake and crash particles, and the second event ends the cast. Damage reported by
 * targets is summed and turned into life steal once the hit finishes. Stun chance and duration
 * come from GetStunEffectData and replace the default chance of 20.
 */
using UnityEngine;
using Spine;

namespace Gameplay
{
	public class TinyNormalMeleeAttack : HeroSkill
	{
		[SerializeField] private SSkillDamages skillDamages = new SSkillDamages();
		[SerializeField] private string[] strAtkName;
		private int atkIndex;
		[SerializeField] private ParticleSystem fx_Crash = null;
		
		[SerializeField] private SShakeScreenEffect shakeOnHit = new SShakeScreenEffect();
		[SerializeField] private SBadEffect stunEffect = new SBadEffect();
		private float stunChance = 20f;

		private bool isStunOnHit;
		private float totalCausedDamage = 0;

		[Header("Sound Effect")]
		[SerializeField] private AudioSource[] audio_OnHitTarget = null;
		private int audio_OnHit_Index;


		/// <summary>
		/// Each read advances the index before returning, so with three names successive reads give
		/// [1], [2], [0] and so on. The array must not be empty, or the modulo throws.
		/// </summary>
		public string AtkClip {
			get {
				atkIndex = (atkIndex + 1) % strAtkName.Length;
				return strAtkName[atkIndex];
			}
		}
		/// <summary>
		/// Rotates through the hit sounds the same way each time it is read.
		/// </summary>
		public int Audio_OnHit_Index {
			get {
				audio_OnHit_Index = (audio_OnHit_Index + 1) % audio_OnHitTarget.Length;
				return audio_OnHit_Index;
			}
		}


		public void GetStunEffectData(float stunRate, float duration)
		{
			stunEffect.duration = duration;
			stunChance = stunRate;
		}

		#region INIT DAMAGE STATS:
		protected override void InitStructDamages()
		{
			skillDamages.characterSource = components.HeroStatsManager;
			skillDamages.skillSource = this;
			// Computes the first damage values through the same path used when stats change.
			HandleOnStatsChanged(ECharacterStat.PhysicDamages);
		}
		protected override void HandleOnStatsChanged(ECharacterStat statType)
		{
			switch (statType)
			{
				case ECharacterStat.PhysicDamages:  
				case ECharacterStat.CritRate: 
				case ECharacterStat.CritDamage:
					// The value is zeroed before the stat manager fills the struct for the new
					// stats.
					skillDamages.value = 0;
					skillDamages = statManager.GetSkillDamageStruct(skillDamages);
				break;
			}
		}
		#endregion INIT DAMAGE STATS END.


		#region SELECT SKILL - TRIGGER SKILL:
		public override void OnTriggerController()
		{
			controller.OnPointerDownSkill(CommonStaticFields.GetSkillId(skillNumber));
		}
		public override bool IsAvailable()
		{
			return true;
		}
		public override void OnTriggerSkill()
		{
			FlipRotationOnCast();
			// Rolled once per cast, so every target hit by this swing shares the same stun
			// outcome.
			isStunOnHit = CommonStaticFields.IsGetRandomResult(stunChance);
			controller.ToCastingState(this);
			SetAnimation();
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver)
		{
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.ShowMeleeHitFx();
			if (isStunOnHit) { affectReceiver.GetBadEffect(stunEffect); }
		}


		public override void OnPointerDownSkill(int skillID)
		{
			// Pressing this skill's own button does nothing; any other id passes selection to the
			// skill manager.
			if (skillID != CommonStaticFields.GetSkillId(skillNumber))
			{ skillManager.SelectSkillWithID(skillID); }
		}
		public override void ReportTakenDamage(float value)
		{
			totalCausedDamage += value;
		}

		public override void ActivateTheFirstAffecter()
		{
			base.ActivateTheFirstAffecter();
			
			ShakeOnHit();
			fx_Crash.Play();
		}
		public void ShakeOnHit() { GameplayEffector.ShakeScreen(shakeOnHit); }

		public override void OnFinishCausingDamage()
		{
			// Life steal is applied once on the summed damage, and the total is reset for the next
			// swing.
			if (totalCausedDamage > 0) 
			{
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				totalCausedDamage = 0;
			}
			DeactivateTheFirstAffecter();
			SoundManager.PlaySound(audio_OnHitTarget[Audio_OnHit_Index]);
		}
		#endregion SELECT SKILL - TRIGGER SKILL END.


		#region ANIMATION CONTROLLER:
		protected virtual void SetAnimation()
		{
			TrackEntry trackEntry = controller.SetAnimation(AtkClip, AnimationType.Attack, false);
			trackEntry.Event += EntryAtk_Event;
		}
		protected virtual void EntryAtk_Event(TrackEntry trackEntry, Spine.Event e)
		{
			switch (e.data.name)
			{
				case EventNameList.NUM_1:
					ActivateTheFirstAffecter();
				break;

				case EventNameList.NUM_2:
					OnFinishCastingSkill();
				break;
			}
		}
		#endregion ANIMATION CONTROLLER END.
	}
}
