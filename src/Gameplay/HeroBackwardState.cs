/*
 * Holds a hero in a timed retreat or pause after a skill, then sends it back to chasing or to
 * idle. BackwardAfterCastSomeSkill turns the hero around and moves it away, while
 * IdleAfterCastSomeSkill keeps it still. Both set StateTime, which restarts the countdown that
 * Update lowers each frame. When the countdown runs out, Update looks up the nearest opponent on
 * the other side, writes it into the controller's shared accost state, and switches to chasing.
 * With no target it goes idle instead. Input switches to the move state, as in the other movement
 * states.
 */
using UnityEngine;

namespace Gameplay
{
	public class HeroBackwardState : IHeroState, IInputController
	{	
			#region Private Memers
			HeroController controller;
			HeroSkillManager skillManager;
			Transform trans;
			HeroAccostState accostState;
			/// <summary>
			/// The transform the x and y distance methods measure against.
			/// </summary>
			public Transform targetToAccost;
			/// <summary>
			/// The full duration last given to StateTime; stateTimeLeft counts down from it.
			/// </summary>
			float stateTime;
			float stateTimeLeft;
			#endregion

			#region Public Methods
			public HeroBackwardState(HeroComponents components, HeroAccostState heroAccostState)
			{
				controller = components.HeroController;
				this.trans = components.HeroTransform;
				this.skillManager = components.HeroSkillManager;
				this.accostState = heroAccostState;
			}
			#endregion

			#region IHeroState Methods
			public void Update()
			{
				// Example: with StateTime 1.5 at 60 frames per second, the switch comes after
				// about 90 frames.
				stateTimeLeft -= Time.deltaTime;

				if(stateTimeLeft <= 0)
				{
					if( controller.GetTargetableOpponentCount() > 0 )
					{
						// The target is written into the controller's accost state, which
						// ToAccostState below then reads to check the range.
						controller.accostState.targetToAccost = FindTheNearestOpponent();
						if(controller.accostState.targetToAccost!=null)
						{
							ToAccostState();
							return;
						}
					}
					
					// Falls back to idle with a fixed 0.5 delay when there are no opponents or no
					// target is found.
					controller.ToIdleState(0.5f);
					controller.StopMoving();
					controller.SetAnimation("Idle", AnimationType.None, true);
				}
			}

			public void OnActivateManualMode()
			{
				controller.StopMoving();
				controller.ToIdleState(0.5f);
				controller.SetAnimation("Idle", AnimationType.None, true);
			}

			public void OnActivateAutoMode()
			{	
			}

			public void ToIdleState()
			{
				controller.ToIdleState(0.5f);
				controller.StopMoving();
				controller.SetAnimation("Idle", AnimationType.None, true);
			}

			/// <summary>
			/// Besides queuing a skill and starting the move animation, this also switches the
			/// controller into the accost state, passing 2.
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

				controller.ToAccostState(2f);
			}

			/// <summary>
			/// Absolute x distance only.
			/// </summary>
			public float HorizontalRangeToTarget()
			{
				return Mathf.Abs(trans.position.x - targetToAccost.position.x);
			}

			/// <summary>
			/// Absolute y distance only.
			/// </summary>
			public float VerticalRangeToTarget()
			{
				return Mathf.Abs(trans.position.y - targetToAccost.position.y);
			}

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

			public void Die()
			{
				controller.StopMoving();
				controller.ToDieState();
				controller.SetAnimation("Die", AnimationType.None, false);
			}

			public void GetSilent(bool activate)
			{
				skillManager.SelectSkillToCast( activate );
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
			#region Private Methods
			/// <summary>
			/// Setting the duration also refills the countdown.
			/// </summary>
			float StateTime
			{
				get
				{
					return stateTime;
				}
				set
				{
					this.stateTime = value;
					this.stateTimeLeft = value;
				}
			}

			/// <summary>
			/// Allies look up the nearest targetable enemy and others the nearest ally, both by x
			/// position.
			/// </summary>
			Transform FindTheNearestOpponent()
			{
				if(controller.isAlly)
				{
					return EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
				}
				else
				{
					return AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
				}
			}
			/// <summary>
			/// True within 1 unit of the left boundary while at negative x, or within 1 unit of the
			/// right boundary while at positive x.
			/// </summary>
			bool IsNextToBoundaries()
			{
				if((trans.position.x <0 && System.Math.Abs(trans.position.x - BackgroundBoundaries.Left)<1 )
					||(trans.position.x >0 && System.Math.Abs(trans.position.x - BackgroundBoundaries.Right)<1 ))
				{
					return true;
				}

				return false;
			}

			#endregion
			public void OnFinishCastASkill(int keepAtkChance = 0)
			{
			}

			/// <summary>
			/// Stops motion without going idle first. Start and other events change nothing else
			/// here.
			/// </summary>
			public void GameplayEventCallback(EGameplayEvents receivedEvent)
			{
				controller.StopMoving();

				switch (receivedEvent)
				{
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

			#region Custom Methods
			/// <summary>
			/// Negating the x scale turns the hero around, and the new sign becomes the movement
			/// direction. Example: scale x 1 becomes -1, so DirectionSpeed is -1.
			/// </summary>
			public void BackwardAfterCastSomeSkill(float stateDuration)
			{
				StateTime = stateDuration;
				controller.ToBackwardState();
				controller.SetAnimation("Move", AnimationType.Movement, true);
				trans.localScale = new Vector3( - trans.localScale.x, trans.localScale.y, trans.localScale.z);
				controller.DirectionSpeed = Mathf.Sign(trans.localScale.x);
			}

			/// <summary>
			/// Uses the same timed state as the retreat, but the hero stands still.
			/// </summary>
			public void IdleAfterCastSomeSkill(float stateDuration)
			{
				StateTime = stateDuration;
				controller.ToBackwardState();
				controller.SetAnimation("Idle", AnimationType.None, true);
				controller.StopMoving();
			}
			#endregion
	}
}
