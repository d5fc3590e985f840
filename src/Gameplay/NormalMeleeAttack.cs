/*
 * Basic melee attack that cycles through attack animations and whoosh/hit sounds and buffers
 * repeated presses as follow-up attacks. A press while ready asks the controller to cast. Presses
 * during this skill's cast raise currentStackCount up to maxStackBuffer. When animation event "2"
 * ends a cast, OnFinishCastingSkill checks three cases in order. It first runs any skill queued in
 * the skill manager. Otherwise it spends one buffered press if the cooldown has ended, and
 * otherwise it returns control to the controller. Breaking the cast or pressing another skill
 * clears the buffer.
 */
using UnityEngine;

namespace Gameplay {
	public class NormalMeleeAttack : HeroSkill {
		[SerializeField]
		protected string[] strAtkName;

		protected int atkIndex;
		protected int currentStackCount;
		protected float totalCausedDamage;

		/// <summary>
		/// Each read advances the index before returning, so with three names successive reads give
		/// 1, 2, 0, 1. The array needs at least one name, because a Length of 0 makes the modulo
		/// throw.
		/// </summary>
		protected string AnimAtk {
			get {
				atkIndex = (atkIndex + 1) % strAtkName.Length;
				return strAtkName[atkIndex];
			}
		}

		#region Sound Effect

		[Header("Sound Effect")]
		[SerializeField]
		protected AudioSource[] audio_Whoosh;
		protected int audio_Whoosh_Index;

		/// <summary>
		/// Uses the same advance-then-return cycling as AnimAtk. PlayAttackSound checks Length
		/// first, so this is never read on an empty array.
		/// </summary>
		public int Audio_Whoosh_Index {
			get {
				audio_Whoosh_Index = (audio_Whoosh_Index + 1) % audio_Whoosh.Length;
				return audio_Whoosh_Index;
			}
		}

        [SerializeField]
		protected AudioSource[] audio_OnHitTarget;
		protected int audio_OnHit_Index;

		public int Audio_OnHit_Index {
			get {
				audio_OnHit_Index = (audio_OnHit_Index + 1) % audio_OnHitTarget.Length;
				return audio_OnHit_Index;
			}
		}

		#endregion

		[SerializeField]
		protected SSkillDamages skillDamages = new SSkillDamages();
		/// <summary>
		/// At most two follow-up attacks can be buffered at once.
		/// </summary>
		protected int maxStackBuffer = 2;

        [SerializeField]
		private SShakeScreenEffect shakeOnHit = new SShakeScreenEffect();
        
		protected override void InitStructDamages() {
			skillDamages.characterSource = components.HeroStatsManager;
			skillDamages.skillSource = this;
			// Only physical damage is seeded. MagicDamages changes are ignored in
			// HandleOnStatsChanged.
			HandleOnStatsChanged(ECharacterStat.PhysicDamages);
		}

		protected override void HandleOnStatsChanged(ECharacterStat statType) {
			switch(statType) {
				case ECharacterStat.PhysicDamages:
				case ECharacterStat.CritRate:
				case ECharacterStat.CritDamage:
					// The base value handed to the stat manager is 0, so no config value is added
					// here.
					skillDamages.value = 0;
					skillDamages = statManager.GetSkillDamageStruct(skillDamages);
					break;
			}
		}

		/// <summary>
		/// Consumes one buffered press per follow-up. Facing follows player input rather than the
		/// accost target.
		/// </summary>
		protected virtual void KeepAttack() {
			controller.FlipRotationWithInput();
			controller.ToCastingState(this);
			SetAnimation();
			currentStackCount--;
			StartCooldown();

			PlayAttackSound();
		}

        protected virtual void SetAnimation() {
			Spine.TrackEntry entryAtk = controller.SetAnimation(AnimAtk, AnimationType.Attack, false);
			entryAtk.Event += EntryAtk_Event;
		}

		protected virtual void EntryAtk_Event(Spine.TrackEntry trackEntry, Spine.Event e) {
			switch(e.data.name) {
				case "1":
					ActivateTheFirstAffecter();
					break;
				case "2":
					OnFinishCastingSkill();
					break;
			}
		}

		public override void OnTriggerController() {
			if(isReady) {
				controller.OnPointerDownSkill(0);
			} else if(skillManager.IsCastingThisSkill(this)) {
				// The clamp keeps the buffer within 0..2, so a press at 2 leaves it at 2.
				currentStackCount = Mathf.Clamp(currentStackCount + 1, 0, maxStackBuffer); // Attack number limit
			}
		}

		/// <summary>
		/// Always reports available, so the cooldown check moves into OnTriggerSkill. That check
		/// clears the queued next skill and tells the controller the cast is done with odds 0.
		/// </summary>
		public override bool IsAvailable() {
			return true;
		}

		public override void OnTriggerSkill() {
			if(!isReady) {
				skillManager.TheNextCastingSkill = null;
				controller.OnDoneCastSomeSkill(0);
				return;
			}
			
			// Nhan vat se quay nguoc sang trai phai tuy theo muc tieu danh
			if(controller.isAutoMode) FlipRotationOnCast();

			controller.ToCastingState(this);

			SetAnimation();
			StartCooldown();

			PlayAttackSound();
		}

		public override void OnFinishCastingSkill() {
			// Trong qua trinh danh, neu nguoi choi bam skill khac thi nhan vat se danh ngay sau khi ket thuc danh
			if(skillManager.TheNextCastingSkill != null) {
				// The queued skill runs and the buffered count is left untouched.
				skillManager.CastSelectedSkill();
			}
			// Neu da thoa man tat ca cac dieu kien => Danh tiep
			else if(currentStackCount > 0 && isReady) {
				// If the cooldown has not ended yet, this branch is skipped. The cast then
				// finishes normally and the buffered count stays as it is.
				KeepAttack();
			}
			// Ket thuc danh, tro ve trang thai hien tai
			else {
				base.OnFinishCastingSkill();
			}
		}

		public override void OnBreakCastingSkill() {
			base.OnBreakCastingSkill();
			currentStackCount = 0;
		}

		public override void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
			affectReceiver.GetDamaged(skillDamages);
			affectReceiver.ShowMeleeHitFx();
		}

		public override void OnPointerDownSkill(int skillID) {
			// Id 0 is this attack and adds to the buffer, just as a press during the cast does.
			// Any other id selects and casts that skill at once and drops the buffered attacks.
			if(skillID != 0) {    // Priority skill
				skillManager.SelectSkillWithID(skillID);
				skillManager.CastSelectedSkill();
				currentStackCount = 0;
			} else {
				currentStackCount = Mathf.Clamp(currentStackCount + 1, 0, maxStackBuffer); // Attack number limit
			}
		}

		public override void ReportTakenDamage(float value) {
			totalCausedDamage += value;
		}

		public override void ActivateTheFirstAffecter() {
			base.ActivateTheFirstAffecter();
			ShakeOnActivateAffecter();
		}

		private void ShakeOnActivateAffecter() {
			GameplayEffector.ShakeScreen(shakeOnHit);
		}

		protected void PlayAttackSound() {
			if(audio_Whoosh.Length > 0) SoundManager.PlaySound(audio_Whoosh[Audio_Whoosh_Index]);       // Play whoosh sound when attack
		}

        public void ShakeOnHit() {
			GameplayEffector.ShakeScreen(shakeOnHit);
		}

		/// <summary>
		/// The first sender is switched off before the total is processed. The hit sound plays only
		/// when something took damage.
		/// </summary>
		public override void OnFinishCausingDamage() {
			DeactivateTheFirstAffecter();
			if(totalCausedDamage > 0) {
				statManager.StealLifeOnCausedDamage(totalCausedDamage);
				MakeHitTargetSound();
				totalCausedDamage = 0.0f;
			}
		}

		protected void MakeHitTargetSound() {
			if(audio_OnHitTarget.Length > 0) SoundManager.PlaySound(audio_OnHitTarget[Audio_OnHit_Index]);
		}
	}
}
