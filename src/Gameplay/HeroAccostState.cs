/*
 * Drives a hero toward a target opponent every frame. Once the horizontal gap fits the selected
 * skill's attack range, it hands off to the skill manager to cast. IsTargetInAttackRange refreshes
 * attackRange from the skill manager and measures only the x distance, through
 * HorizontalRangeToTarget. That method also picks the nearest targetable opponent when no target
 * is set, and drops the hero to idle when none remains. Accost steers by setting the facing scale
 * and the sign of the controller's DirectionSpeed, and gives up into idle after accostTime seconds
 * if the target is still beyond safeRange. Joystick and side-button input switch the hero to the
 * move state.
 */
using UnityEngine;

namespace Gameplay
{
	public class HeroAccostState : IHeroState, IInputController
	{	
		#region Private Members
		HeroController controller;
		HeroSkillManager skillManager;
		Transform trans;
		/// <summary>
		/// The target being chased. Other states write it through the controller before switching
		/// here, and HorizontalRangeToTarget refills it when it is null.
		/// </summary>
		public Transform targetToAccost;
		/// <summary>
		/// Copied from the skill manager on every IsTargetInAttackRange call, so Accost uses the
		/// range of whichever skill is queued on that frame.
		/// </summary>
		float attackRange;
		/// <summary>
		/// Seconds gathered in Accost since the last reset, which happens in the AccostTime setter
		/// or on a timeout.
		/// </summary>
		float timeTemp = 0;
		float accostTime = 2.0f;
		float safeRange = 10;
		#endregion

		#region Public Methods
		public HeroAccostState(HeroComponents components)
		{
			controller = components.HeroController;
			this.trans = components.HeroTransform;
			this.skillManager = components.HeroSkillManager;
		}

		/// <summary>
		/// Setting the duration also restarts the elapsed counter, so the chase gets a full window
		/// from that point.
		/// </summary>
		public float AccostTime
		{
			get { return accostTime; }
			set 
			{ 
				accostTime = value; 
				timeTemp = 0;
			}
		}
		#endregion
		
		#region IHeroState Methods
		/// <summary>
		/// Casting happens only when the x gap is at most attackRange; vertical distance plays no
		/// part.
		/// </summary>
		public void Update()
		{
			if (!IsTargetInAttackRange())
			{
				Accost();
			}
			else
			{
				skillManager.CastSelectedSkill();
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
			// The idle delay is random, between 0.5 and 1 second.
			controller.ToIdleState(Random.Range(0.5f, 1.0f));
			controller.StopMoving();
			controller.SetAnimation("Idle", AnimationType.None, true);
		}

		/// <summary>
		/// Makes sure a skill is queued first, since attackRange depends on which skill comes next.
		/// The move animation plays only while the target is still out of range.
		/// </summary>
		public void ToAccostState()
		{
			if(skillManager.TheNextCastingSkill == null)
			{
				controller.SelectSkillToCast();
			}

			if (!IsTargetInAttackRange())
			{
				controller.SetAnimation("Move", AnimationType.Movement, true);
			}
		}

		/// <summary>
		/// If no target exists and none can be found, the hero is sent to idle and 1000 is returned
		/// in place of a distance.
		/// </summary>
		public float HorizontalRangeToTarget()
		{
			if(targetToAccost!=null)
			{
				return Mathf.Abs(trans.position.x - targetToAccost.position.x);
			}
			else
			{
				targetToAccost = controller.GetNearestTargetableOpponent();
				if(targetToAccost!=null)
				{
					return Mathf.Abs(trans.position.x - targetToAccost.position.x);
				}
				else
				{
					ToIdleState();
					return 1000f;
				}
			}
		}
		#endregion

		#region IInputController Methods
		/// <summary>
		/// The timeout check runs first. Example: with accostTime 2, a target 12 units away in x
		/// after 2.1 s ends the chase in idle, while at 8 units the hero keeps chasing.
		/// </summary>
		void Accost()
		{
			timeTemp += Time.deltaTime;
			
			if(timeTemp>accostTime && HorizontalRangeToTarget() > safeRange)
			{
				timeTemp = 0;
				DoRandomActionOnReachAccostTime();
				return;
			}

			// HorizontalRangeToTarget above may have switched the hero to idle and left no target.
			if(targetToAccost == null)
			{
				return;
			}

			Vector3 hPosition = trans.position;
			Vector3 targetPosition = targetToAccost.position;

			// Aims at the point attackRange away from the target on the hero's own side, not at
			// the target itself. Example: hero x=0, target x=10, attackRange 3 gives Sign(-10) =
			// -1, so the aim x is 10 - 3 = 7.
			if(HorizontalRangeToTarget() > attackRange)
			{
				float newTargetPositionX = targetPosition.x + Mathf.Sign (hPosition.x - targetPosition.x) * attackRange;
				targetPosition = new Vector3(newTargetPositionX, hPosition.y, 0);
			}

			// A positive x scale faces right and a negative one faces left; the z scale is forced
			// to 1.
			Vector3 oldScale = trans.localScale;
			if(hPosition.x < targetPosition.x )
			{
				trans.localScale = new Vector3(Mathf.Abs(oldScale.x), oldScale.y, 1);
			}
			else
			{
				trans.localScale = new Vector3(-Mathf.Abs(oldScale.x), oldScale.y, 1);
			}

			// Only a direction of +1 or -1 is set here. Unity's Mathf.Sign returns 1 for zero.
			controller.DirectionSpeed = Mathf.Sign(targetPosition.x - hPosition.x);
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

		#region Private Methods
		
		/// <summary>
		/// Inclusive check: a gap exactly equal to attackRange counts as in range.
		/// </summary>
		public bool IsTargetInAttackRange()
		{
			attackRange = skillManager.AttackRange;
			if (HorizontalRangeToTarget() <= attackRange)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Fixed threshold of 2 units of x distance; it fetches a target first if none is set.
		/// </summary>
		public bool IsTooNearToTarget()
		{
			if(HorizontalRangeToTarget() < 2)
			{
				return true;
			}

			return false;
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
			controller.ToDieState();
			controller.StopMoving();
			controller.SetAnimation("Die", AnimationType.None, false);
		}

		/// <summary>
		/// Passes the flag to SelectSkillToCast, where true forces the basic attack at index 0.
		/// </summary>
		public void GetSilent(bool activate)
		{
			skillManager.SelectSkillToCast( activate );
		}

		public void UnGetHardCC(EffectType effectType = EffectType.Stun)
		{
		}

		/// <summary>
		/// While opponents remain, retargets to the nearest targetable enemy by x position.
		/// </summary>
		public void OnEnemyChanged()
		{
			if(controller.GetTargetableOpponentCount() > 0)
			{
				targetToAccost = EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
				if(targetToAccost == null)
				{
					ToAccostState();
				}
			}
			else
			{
				ToIdleState();
			}
		}

		public void OnAllyChanged()
		{
			if (controller.GetTargetableOpponentCount() > 0)
			{
				targetToAccost = AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
				if (targetToAccost == null)
				{
					ToIdleState();
				}
			}
			else
			{
				ToIdleState();
			}
		}

		public void OnFinishCastASkill(int keepAtkChance = 0)
		{
		}

		/// <summary>
		/// Every event first parks the hero in idle and stops it. On a win or lose result, the
		/// hero's side then decides between victory and death.
		/// </summary>
		public void GameplayEventCallback(EGameplayEvents receivedEvent)
		{
			controller.ToIdleState(0.5f);
			controller.StopMoving();
			
			switch (receivedEvent)
			{
				case EGameplayEvents.Start:
					//do nothing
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
		/// <summary>
		/// Reaching the accost time always leads to idle here.
		/// </summary>
		void DoRandomActionOnReachAccostTime()
		{
			ToIdleState();
		}
	}
}
