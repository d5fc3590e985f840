/*
 * Shared base for hero skills. It wires the skill to the hero's components and owns the cooldown
 * timer and the list of affect senders. It routes input, state, crowd-control and game-end
 * callbacks to the controller and skill manager. Start fixes the setup order: InitSkill caches
 * references, SetAffecterReference hands this skill to each sender, InitStructDamages lets
 * subclasses build damage, and then death and stat-change listeners are registered. Subclasses
 * override the empty virtual methods. GetAndUpdateStats, OnFinishCausingDamage and
 * ReportTakenDamage only log an error when not overridden.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay {
	public class HeroSkill : MonoBehaviour, ISkill, IHeroState, IInputController {
		[SerializeField, Space(10)]
		protected HeroComponents components;
		protected HeroController controller;
		protected HeroStatsManager statManager;
		protected HeroSkillManager skillManager;
		protected Transform trans;
		protected SkeletonAnimation anim;
		protected Spine.AnimationState animState;
		protected GameplayEffector gameplayEffector;

		// UI Stuffs
		[Header("UI Stuff")]
		[SerializeField]
		protected SkillNumber skillNumber;

		[SerializeField]
		protected Sprite skillIcon;

		protected int skillLevel;
		protected GroupButtonSkill groupButtonSkill;

		[Header("Stats")]
		[SerializeField]
		protected float cooldown;

		// Skill Stuffs
		[Header("Skill Stuff")]
		public bool isStopable;

		[SerializeField]
		protected bool isReady = true;

		[SerializeField]
		protected float horizontalRange = 6f;

		[SerializeField]
		protected bool isBreakable = true;

		[SerializeField]
		protected int keepAttackChanceOnAutoMode = 100;

		[SerializeField]
		protected System.Collections.Generic.List<SkillAffectSender> affectSenders = new System.Collections.Generic.List<SkillAffectSender>();

		/// <summary>
		/// Order matters here. Subclass InitStructDamages reads statManager and components, which
		/// InitSkill assigns first, and both listener registrations need controller and statManager
		/// to be set.
		/// </summary>
		protected virtual void Start() {
			InitSkill();
			SetAffecterReference();
			InitStructDamages();
			controller.OnDieAction += HandleOnCharacterDie;
			statManager.AddStatsChangeListener(HandleOnStatsChanged, true);
		}

		protected virtual void InitSkill() {
			controller = components.HeroController;
			statManager = components.HeroStatsManager;
			trans = components.HeroTransform;
			skillManager = components.HeroSkillManager;
			gameplayEffector = GameplayEffector.Instance;
			anim = components.SkeletonAnimation;
			animState = anim.AnimationState;

			// Only ally heroes get a skill button, and pressing it calls OnTriggerController. If
			// the cacher has no button for this skill number, groupButtonSkill stays null and
			// every later button update is skipped.
			if(controller.isAlly) {
				groupButtonSkill = GameplayComponentCacher.Instance.GetButtonSkillVisual(skillNumber);
				if(groupButtonSkill != null) groupButtonSkill.InitButtonSkill(skillIcon, OnTriggerController);
			}
		}

        protected virtual void InitStructDamages() {
        }

		protected virtual void HandleOnCharacterDie() {
		}

		protected virtual void HandleOnStatsChanged(ECharacterStat statType) {
		}

		/// <summary>
		/// Needs at least one entry in affectSenders. With an empty list, the first-affecter
		/// methods throw on index 0.
		/// </summary>
		public virtual void ActivateTheFirstAffecter() {
			affectSenders[0].SetActive(true);
		}

		public virtual void DeactivateTheFirstAffecter() {
			affectSenders[0].SetActive(false);
		}

		public virtual void DeactivateAllAffecter() {
			foreach(SkillAffectSender s in affectSenders)
				s.SetActive(false);
		}

		public virtual void ActivateAllAffecters() {
			for(int i = 0; i < affectSenders.Count; i++) affectSenders[i].SetActive(true);
		}

		public virtual void GetSkillStatsOnLevel(int level) {
			skillLevel = level;
		}

		protected virtual void SetAffecterReference() {
			for(int i = 0; i < affectSenders.Count; i++) affectSenders[i].SetAffacterStuff(this);
		}

		/// <summary>
		/// Passive skills never run a cooldown. Cancelling the pending RefreshCooldown first stops
		/// an earlier timer from setting isReady back to true before the new cooldown ends.
		/// </summary>
		public virtual void RestartCooldown() {
			if(skillNumber != SkillNumber.PASSIVE) {
				CancelInvoke("RefreshCooldown");
				StartCooldown();
			}
		}

		public virtual float GetSkillAttackRange() {
			return horizontalRange;
		}

		public virtual void GetAndUpdateStats() {
			Debug.LogError(gameObject.name + " Missing override \"GetAndUpdateStats\"");
		}

		public virtual bool IsAvailable() {
			return isReady;
		}

		public virtual void OnTriggerSkill() {
		}

		/// <summary>
		/// Presses are ignored while cooling down. The id sent to the controller is derived from
		/// skillNumber.
		/// </summary>
		public virtual void OnTriggerController() {
			if(isReady) controller.OnPointerDownSkill(CommonStaticFields.GetSkillId(skillNumber));
		}

		public virtual void OnFinishCastingSkill() {
			controller.OnFinishCastingSkill(keepAttackChanceOnAutoMode);
		}

		public virtual void OnFinishCastASkill(int odds = 0) {
			controller.OnFinishCastingSkill(odds);
		}

		public virtual void OnFinishCausingDamage() {
			Debug.LogError("Missing override!!");
		}

		/// <summary>
		/// isReady stays false until Unity's Invoke calls RefreshCooldown after cooldown seconds,
		/// and the button shows the same duration. Calling this twice without cancelling queues two
		/// refreshes, which RestartCooldown avoids by cancelling first.
		/// </summary>
		public virtual void StartCooldown() {
			isReady = false;
			Invoke("RefreshCooldown", cooldown);
			if(groupButtonSkill != null)
				groupButtonSkill.DisplayCooldown(cooldown);
		}

		public virtual void RefreshCooldown() {
			isReady = true;
		}

		/// <summary>
		/// GetHardCC calls this before putting the controller into the stun, freeze or charm state,
		/// so the cast is dropped first.
		/// </summary>
		public virtual void OnBreakCastingSkill() {
			skillManager.CurrentCastingSkill = null;
			controller.StopMoving();
		}

		public virtual void AffectOnTarget(ISkillAffectReceiver affectReceiver) {
			Debug.Log(gameObject + " didn't affect on target!");
		}

		public virtual void SetAffacterLayer(bool isAlly) {
			for(int i = 0; i < affectSenders.Count; i++) {
				affectSenders[i].SetLayerOnParty(isAlly);
			}
		}

		/// <summary>
		/// Faces the hero toward the accost target by the sign of localScale.x. The sign is
		/// positive when the target lies to the right, and negative otherwise, including equal x. Z
		/// scale is forced to 1, and with no target the scale is left unchanged.
		/// </summary>
		public virtual void FlipRotationOnCast() {
			Transform target = controller.accostState.targetToAccost;
			if(target != null) {
				Vector3 currentScale = trans.localScale;
				if(trans.position.x < target.position.x) {
					trans.localScale = new Vector3(Mathf.Abs(currentScale.x), currentScale.y, 1);
				} else {
					trans.localScale = new Vector3(-Mathf.Abs(currentScale.x), currentScale.y, 1);
				}
			}
		}

		public virtual void ReportTakenDamage(float value) {
			Debug.LogError("Missing override!!!");
		}

		public virtual void Update() {
		}

		#region STATE CALLBACK FUNCTIONS
		public void OnActivateManualMode() {
		}

		public void OnActivateAutoMode() {
			controller.FindTargetToAttack();
		}

		public void ToIdleState() {
		}

		public void ToAccostState() {
		}
		#endregion

		#region CHARACTER CALLBACK FUNCTIONS
		public virtual void Die() {
			skillManager.CurrentCastingSkill = null;
			controller.StopMoving();
			controller.ToDieState();
			controller.SetAnimation("Die", AnimationType.None, false);
		}

		public virtual void GetSilent(bool silentActivation) {
			if(groupButtonSkill != null) groupButtonSkill.SetActivationLock(silentActivation);
		}

		/// <summary>
		/// A hard CC interrupts only when isBreakable is set. An unbreakable skill ignores the
		/// effect here, and effect types other than Stun, Freeze and Charm do nothing.
		/// </summary>
		public virtual void GetHardCC(EffectType effecType = EffectType.Stun) {
			switch(effecType) {
				case EffectType.Stun:
					if(isBreakable) {
						OnBreakCastingSkill();
						controller.GetStunned();
					}
					break;
				case EffectType.Freeze:
					if(isBreakable) {
						OnBreakCastingSkill();
						controller.GetFreeze();
					}
					break;
				case EffectType.Charm:
					if(isBreakable) {
						OnBreakCastingSkill();
						controller.GetCharm();
					}
					break;
			}
		}

		public virtual void OnPointerDownSkill(int skillID) {
			// Any other skill's id selects that skill in the manager. This skill's own id casts
			// whatever is currently selected.
			if(skillID != CommonStaticFields.GetSkillId(skillNumber)) {    // Priority skill
				skillManager.SelectSkillWithID(skillID);
			} else {
				skillManager.CastSelectedSkill();
			}
		}

		public virtual void OnJoystickMove(float directionX) {
		}
		public virtual void OnJoystickTouchUp() {
		}
		public virtual void OnJoystickTouchDown() {
		}
		public virtual void OnPointerDownRight() {
		}
		public virtual void OnPointerUpRight() {
		}
		public virtual void OnPointerDownLeft() {
		}
		public virtual void OnPointerUpLeft() {
		}

		public virtual void UnGetHardCC(EffectType effectType = EffectType.Stun) {
		}

		public virtual void OnEnemyChanged() {
		}
		public virtual void OnAllyChanged() {
		}

		/// <summary>
		/// Movement stops for every event. On AllyWin allies enter victory and enemies die, and
		/// AllyLose does the reverse. Other events only stop movement.
		/// </summary>
		public virtual void GameplayEventCallback(EGameplayEvents receivedEvent) {
			controller.StopMoving();
			switch(receivedEvent) {
				case EGameplayEvents.AllyWin:
					if(controller.isAlly) controller.ToVictoryState();
					else controller.Die();
					break;
				case EGameplayEvents.AllyLose:
					if(!controller.isAlly) controller.ToVictoryState();
					else controller.Die();
					break;
			}
		}
		#endregion
	}
}
