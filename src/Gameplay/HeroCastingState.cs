/*
 * Forwards every state and input call to the skill being cast, so while a skill runs, that skill
 * decides movement, input and interruption. The skill manager's CurrentCastingSkill has to be set
 * while this state is active, since most methods use it without a check; only
 * GameplayEventCallback tests it first. OnFinishCastASkill is the one call not forwarded: it tells
 * the hero controller that casting is done and passes on the keep-attack chance.
 */
using UnityEngine;

namespace Gameplay
{
	public class HeroCastingState : IHeroState, IInputController
	{
		#region Private Members
		HeroSkillManager skillManager;
		HeroController heroController;
		#endregion
		
		#region Public Methods
		public HeroCastingState(HeroComponents components)
		{
			skillManager = components.HeroSkillManager;
			heroController = components.HeroController;
		}
		#endregion
		
		#region IHeroState Methods
		/// <summary>
		/// The frame update is the skill's own update.
		/// </summary>
		public void Update()
		{
			skillManager.CurrentCastingSkill.Update();
		}

		public void OnActivateManualMode()
		{
			skillManager.CurrentCastingSkill.OnActivateManualMode();
		}

		public void OnActivateAutoMode()
		{
			skillManager.CurrentCastingSkill.OnActivateAutoMode();
		}

		public void ToIdleState()
		{
			skillManager.CurrentCastingSkill.ToIdleState();
		}

		public void OnPointerDownSkill(int skillID)
		{
			skillManager.CurrentCastingSkill.OnPointerDownSkill(skillID);
		}

		public void OnJoystickMove(float directionX)
		{
			skillManager.CurrentCastingSkill.OnJoystickMove(directionX);
		}

		public void OnJoystickTouchUp()
		{
			skillManager.CurrentCastingSkill.OnJoystickTouchUp();
		}

		public void OnJoystickTouchDown()
		{
			skillManager.CurrentCastingSkill.OnJoystickTouchDown();
		}

		public void OnPointerDownRight()
		{
			skillManager.CurrentCastingSkill.OnPointerDownRight();
		}

		public void OnPointerUpRight()
		{
			skillManager.CurrentCastingSkill.OnPointerUpRight();
		}

		public void OnPointerDownLeft()
		{
			skillManager.CurrentCastingSkill.OnPointerDownLeft();
		}

		public void OnPointerUpLeft()
		{
			skillManager.CurrentCastingSkill.OnPointerUpLeft();
		}

		public void ToAccostState()
		{
			skillManager.CurrentCastingSkill.ToAccostState();
		}

		public void GetHardCC(EffectType effectType = EffectType.Stun)
		{
			skillManager.CurrentCastingSkill.GetHardCC(effectType);
		}

		public void Die()
		{
			skillManager.CurrentCastingSkill.Die();
		}

		public void GetSilent(bool isActivation)
		{
			skillManager.CurrentCastingSkill.GetSilent(isActivation);
		}

		public void UnGetHardCC(EffectType effectType = EffectType.Stun)
		{
			skillManager.CurrentCastingSkill.UnGetHardCC(effectType);
		}

		public void OnEnemyChanged()
		{
			skillManager.CurrentCastingSkill.OnEnemyChanged();
		}

		public void OnAllyChanged()
		{
			skillManager.CurrentCastingSkill.OnAllyChanged();
		}

		/// <summary>
		/// Ends casting through the controller, not the skill.
		/// </summary>
		public void OnFinishCastASkill (int keepAtkChance = 0)
		{
			heroController.OnDoneCastSomeSkill(keepAtkChance);
		}

		public void GameplayEventCallback(EGameplayEvents receivedEvent)
		{
			// Uses the skill type's bool conversion, so the event is skipped when there is no
			// current skill.
			if(skillManager.CurrentCastingSkill)
			{
				skillManager.CurrentCastingSkill.GameplayEventCallback(receivedEvent);
			}
		}
		#endregion
	}
}
