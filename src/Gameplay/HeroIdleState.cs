/*
 * Keeps a hero standing until it should fight or move. In auto mode, Update polls after half a
 * second for the nearest target on the opposing side. When one exists, it stores the target in the
 * controller's accost state and switches there after making sure a skill is queued. The Start game
 * event decides which heroes enter auto mode and gives them a first skill and a random accost
 * delay. Joystick and side input switch to the move state, while win and lose events choose
 * victory or death by side.
 */
using UnityEngine;

namespace Gameplay
{
	public class HeroIdleState : IHeroState, IInputController
	{
		#region Private Members
		HeroController controller;
		HeroSkillManager skillManager;
		Transform trans;

		/// <summary>
		/// Set through IdleTime, which also clears the poll timer.
		/// </summary>
		float idleTime;
		float timeTemp = 0;
		#endregion

		#region Public Methods
		public HeroIdleState(HeroComponents components)
		{
			controller = components.HeroController;
			this.skillManager = components.HeroSkillManager;
			this.trans = components.HeroTransform;
		}

		public float IdleTime
		{
			get
			{
				return idleTime;
			}
			set
			{
				idleTime = value;
				timeTemp = 0;
			}
		}
		#endregion

		#region IHeroState Methods
		public virtual void Update()
		{
			timeTemp += Time.deltaTime;

			// In manual mode the timer is cleared each time it passes 0.5 s. In auto mode it is
			// not cleared here, so after 0.5 s every frame checks for a target while this state
			// lasts.
			if (timeTemp > 0.5f) //Time to check another one
			{
				if (controller.isAutoMode)
				{
					// Allies look for enemies and the others look for allies.
					if (controller.isAlly)
					{
						OnEnemyChanged();
					}
					else
					{
						OnAllyChanged();
					}
				}
				else
				{
					timeTemp = 0;
				}
			}
		}

		public void OnActivateManualMode()
		{
			
		}

		public void OnActivateAutoMode()
		{
			// Without opponents the hero simply stays idle.
			if(controller.GetTargetableOpponentCount() == 0)
			{
				return;
			}

			controller.accostState.targetToAccost = controller.GetNearestTargetableOpponent();
			ToAccostState();
		}

		public void ToIdleState()
		{
		
		}
		#endregion

		#region IInputController Methods

		public void OnPointerDownSkill(int skillID)
		{
			skillManager.CastSkillWithID(skillID);
		}

		public void OnJoystickMove(float directionX) 
		{
			controller.ToMoveState();
		}
		public void OnJoystickTouchUp()
		{
		}
		public void OnJoystickTouchDown() 
		{
			// Moves in the direction the hero is facing.
			controller.DirectionSpeed = Mathf.Sign(trans.localScale.x);
			controller.ToMoveState();
		}
		
		public void OnPointerDownRight()
		{
			controller.FlipAndMoveWithInput();
			controller.ToMoveState();
		}

		public void OnPointerUpRight()
		{
			//nothing
		}

		public void OnPointerDownLeft()
		{
			controller.FlipAndMoveWithInput();
			controller.ToMoveState();
		}

		public void OnPointerUpLeft()
		{
			//nothing
		}
		#endregion

		#region Private Methods
		protected virtual void OnGameStarted()
		{
			// This covers every non-ally, every ally not SelectedInHandle, and a selected ally
			// only when GameplayManager.isAutoOnStart is set. These heroes switch to auto mode
			// even when no target exists yet.
			if( !controller.isAlly || (controller.isAlly && !controller.SelectedInHandle) || (controller.isAlly && controller.SelectedInHandle && GameplayManager.isAutoOnStart) )
			{
				controller.isAutoMode = true;
				if(controller.GetTargetableOpponentCount() == 0)
				{
					return;
				}
				
				controller.accostState.targetToAccost = controller.GetNearestTargetableOpponent();

				// set Attack Skill
				skillManager.SelectRandomSkillOnStart();
				
				//move hero to attack range or do Attack
				if(!controller.accostState.IsTargetInAttackRange())
				{
					controller.SetAnimation("Move", AnimationType.Movement, true);
				}

				// The delay passed to the accost state is random, between 0.5 and 2.5 seconds.
				controller.ToAccostState(Random.Range(0.5f, 2.5f));
			}
		}
		#endregion

		/// <summary>
		/// Queues a skill if none is waiting, then starts moving when the target is out of range
		/// before switching, with a random delay between 0.5 and 2.5.
		/// </summary>
		public void ToAccostState()
		{
			if(skillManager.TheNextCastingSkill == null)
			{
				controller.SelectSkillToCast();
			}

			if (!controller.accostState.IsTargetInAttackRange())
			{
				controller.SetAnimation("Move", AnimationType.Movement, true);
			}

			controller.ToAccostState(Random.Range(0.5f, 2.5f));
		}

		public void Die()
		{
			controller.ToDieState();
			controller.StopMoving();
			controller.SetAnimation("Die", AnimationType.None, false);
		}

		public void GetSilent(bool isActivation)
		{
			
		}

		/// <summary>
		/// Effect types other than Stun, Freeze and Charm are ignored.
		/// </summary>
		public void GetHardCC(EffectType effectType = EffectType.Stun)
		{
			switch (effectType)
			{
				case EffectType.Stun:
					controller.GetStunned();
					break;
				case EffectType.Freeze:
					controller.GetFreeze();
					break;
				case EffectType.Charm:
					controller.GetCharm();
					break;
			}
		}

		public void UnGetHardCC(EffectType effectType = EffectType.Stun)
		{
		}

		public void OnFinishCastASkill (int keepAtkChance = 0)
		{
		}

		/// <summary>
		/// Acts only in auto mode. OnAllyChanged below does not check the mode.
		/// </summary>
		public virtual void OnEnemyChanged()
		{
			if(controller.isAutoMode)
			{
				Transform temp = EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
				if(temp != null)
				{
					controller.accostState.targetToAccost = temp;
					ToAccostState();
				}
			}
		}

		public virtual void OnAllyChanged()
		{
			Transform temp =AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
			if(temp != null)
			{
				controller.accostState.targetToAccost = temp;
				ToAccostState();
			}
		}

		/// <summary>
		/// Only this state reacts to the Start event among the movement states here.
		/// </summary>
		public virtual void GameplayEventCallback(EGameplayEvents receivedEvent)
		{
			switch (receivedEvent)
			{
				case EGameplayEvents.Start:
					OnGameStarted();
					break;
				case EGameplayEvents.AllyWin:
					if(controller.isAlly)
					{
						controller.ToVictoryState();
					}
					else
					{
						controller.Die();
					}
					break;
				case EGameplayEvents.AllyLose:
					if(!controller.isAlly)
					{
						controller.ToVictoryState();
					}
					else
					{
						controller.Die();
					}
					break;
			}
		}
	}
}
