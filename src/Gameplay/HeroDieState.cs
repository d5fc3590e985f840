/*
 * Takes every state and input call and does nothing with it, so a hero in this state ignores
 * movement, skills, crowd control and game events. It holds no fields and needs no components to
 * be built.
 */
namespace Gameplay
{
	public class HeroDieState : IHeroState, IInputController
	{
		#region Public Methods
		public HeroDieState()
		{
		}
		#endregion
		
		#region IHeroState Methods
		/// <summary>
		/// Nothing runs per frame; the hero stays as the previous state left it.
		/// </summary>
		public void Update()
		{
			//do nothing
		}

		public void OnActivateManualMode()
		{
		}

		public void OnActivateAutoMode()
		{	
		}

		public void ToIdleState()
		{
		}
		#endregion
		
		#region IInputController Methods
		public void OnPointerDownAttack()
		{
		}

		public void OnPointerDownLeft()
		{
		}

		public void OnPointerDownRight()
		{
		}

		public void OnPointerUpLeft()
		{
		}

		public void OnPointerUpRight()
		{
		}


		public void OnPointerDownSwitchMode()
		{
		}

		public void OnPointerDownSkill(int skillID)
		{
		}

		public void OnJoystickMove(float directionX) 
		{
		}
		public void OnJoystickTouchUp()
		{
		}
		public void OnJoystickTouchDown() 
		{
		}

		public void ToAccostState()
		{
		}

		public void GetHardCC(EffectType effectType = EffectType.Stun)
		{
		}

		public void Die()
		{
		}

		public void GetSilent(bool isActivation)
		{
		}

		public void UnGetHardCC(EffectType effectType = EffectType.Stun)
		{
		}

		public void OnEnemyChanged()
		{
		}

		public void OnAllyChanged()
		{
		}

		public void OnFinishCastASkill (int keepAtkChance = 0)
		{
		}

		public void GameplayEventCallback(EGameplayEvents receivedEvent)
		{
			
		}
		#endregion
		
	}
}
