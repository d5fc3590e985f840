/*
 * Holds a hero's skill list and tracks the skill being cast and the one queued next; index 0 is
 * treated as the basic attack. Selection methods set the queued skill and copy its attack range
 * into AttackRange, which scales the range by a random factor between 0.8 and 1 on every
 * assignment. The movement states read that range to decide when to stop and cast.
 * CastSelectedSkill triggers the queued skill and clears it, falling back to the basic attack when
 * nothing is queued. Level setup, silence and cooldown resets skip index 0. Awake needs a
 * StatsManager on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
	public class HeroSkillManager : MonoBehaviour
	{	
		[SerializeField]
		List<HeroSkill> heroSkills = new List<HeroSkill>();
		[SerializeField]
		HeroSkill currentCastingSkill = null;
		[SerializeField]
		HeroSkill theNextCastingSkill = null;

		[SerializeField]
		private float attackRange;

		StatsManager statsManager;

		/// <summary>
		/// Counted once in Awake; the loops and random picks use this count, not the live list
		/// size.
		/// </summary>
		int skillCount;
		/// <summary>
		/// A fixed opening skill; -1 or any out-of-range value means a random pick.
		/// </summary>
		public int firstSkillIndex = -1;

		void Awake()
		{
			skillCount = heroSkills.Count;
			statsManager =  GetComponent<StatsManager>();
			// Cooldown reset requests from the stats manager run RestartCooldownSkills.
			statsManager.AddOnForceRestartSkillCooldownEvent(RestartCooldownSkills, true);
		}

		#region Properties
		public List<HeroSkill> HeroSkills { get { return heroSkills; } }
		public HeroSkill CurrentCastingSkill {get{return currentCastingSkill;} set {currentCastingSkill = value;} }
		public HeroSkill TheNextCastingSkill {get{return theNextCastingSkill;} set {theNextCastingSkill = value;} }
		/// <summary>
		/// Example: a skill range of 5 stores a value between 4 and 5.
		/// </summary>
		public float AttackRange {get{return attackRange;} set {attackRange = value * Random.Range(0.8f, 1f);} }
		#endregion

		#region Public Methods
		public HeroSkill SelectRandomSkillOnStart()
		{
			if(firstSkillIndex>=0 && firstSkillIndex < heroSkills.Count)
			{
				theNextCastingSkill = heroSkills[firstSkillIndex];
			}
			else
			{
				// Keeps drawing random indices until an available skill comes up.
				do
				{
					theNextCastingSkill = heroSkills[Random.Range(0,skillCount)];
				}while (!theNextCastingSkill.IsAvailable() );
			}
			
			AttackRange = theNextCastingSkill.GetSkillAttackRange();
			return theNextCastingSkill;
		}

		public HeroSkill SelectSkillToCast(bool isCurrentLock)
		{
			if(isCurrentLock)
			{
				theNextCastingSkill = heroSkills[0];
				AttackRange = theNextCastingSkill.GetSkillAttackRange();
				return theNextCastingSkill;
			}	
			
			// A skill that is already queued stays selected; only its range is refreshed.
			if(theNextCastingSkill!=null)
			{
				AttackRange = theNextCastingSkill.GetSkillAttackRange();
				return theNextCastingSkill;
			}

			// Scans from the last skill down, so the highest-index available skill wins. The basic
			// attack is the fallback.
			for (int i=skillCount; i>0; i--)
			{
				if (heroSkills[i-1].IsAvailable() )
				{
					theNextCastingSkill = heroSkills[i-1];
					AttackRange = theNextCastingSkill.GetSkillAttackRange();
					return theNextCastingSkill;
				}
			}
			
			theNextCastingSkill = heroSkills[0];
			AttackRange = theNextCastingSkill.GetSkillAttackRange();
			return theNextCastingSkill;   
		}
		
		public void GetSkillsLevel(List<int> levelSkills)
		{
			GameplayParameters gameplayParameters = GameplayComponentCacher.Instance.GameplayParameters;

			if (levelSkills == null || levelSkills.Count == 0)
			{
				//set default skill level
				levelSkills =  new List<int>(skillCount);
				// By default every skill gets StarLevel minus 3.
				int levelValue = gameplayParameters.StarLevel-3;
				for (int i = 0; i < skillCount; i++)
				{
					levelSkills.Add(levelValue);
				}
			}

			//Get skill levels, skipped the first skill
			for (int i = 1; i < skillCount; i++)
			{
				// Skill i reads entry i-1, so the list skips the basic attack. Example: [2, 4]
				// with three skills sets skill 1 to level 2 and skill 2 to level 4.
				heroSkills[i].GetSkillStatsOnLevel(levelSkills[i-1]);
			}

			SelectRandomSkillOnStart();
		}

		public void SelectSkillWithID(int skillID)
		{
			// An unavailable skill leaves the current queue unchanged.
			if (heroSkills[skillID].IsAvailable())
			{
				theNextCastingSkill = heroSkills[skillID];
			}
		}

		public void CastSelectedSkill()
		{
			if(theNextCastingSkill)
			{
				theNextCastingSkill.OnTriggerSkill();
				theNextCastingSkill=null;
			}
			else
			{
				// Selecting with true always queues index 0, so the recursive call takes the first
				// branch and ends.
				SelectSkillToCast(true);//select the attack skill
				CastSelectedSkill();
			}
		}

		/// <summary>
		/// With nothing casting, the skill triggers at once. The basic attack always triggers.
		/// Otherwise a stoppable current skill is broken to make way, and any other request is
		/// dropped.
		/// </summary>
		public void CastSkillWithID(int skillID)
		{
			if(!currentCastingSkill)
			{
				heroSkills[skillID].OnTriggerSkill();
				theNextCastingSkill=null;
				return;
			}

			if(skillID == 0)// attack skill just trigger and nothing to do
			{
				heroSkills[skillID].OnTriggerSkill();
				return;
			}

			if(currentCastingSkill.isStopable)
			{
				currentCastingSkill.OnBreakCastingSkill();
				heroSkills[skillID].OnTriggerSkill();
				return;
			}
		}

		public void SelectTheNextSkillID(int skillID) //select next skill to cast by skillID
		{
			theNextCastingSkill = heroSkills[skillID];
		}

		/// <summary>
		/// True only when the queued skill is the one being cast.
		/// </summary>
		public bool IsCastingTheNextSkill()
		{
			return theNextCastingSkill != null && theNextCastingSkill.Equals(currentCastingSkill);
		}

		public void SetSkillSilentStatus(bool isSilent)
		{
			for(int i=1; i<skillCount;i++ ) //ignore the first skill (nomal attack)
			{
				 heroSkills[i].GetSilent(isSilent);
			}
		}

		public bool IsCastingThisSkill(HeroSkill skill)
		{
			return skill.Equals(currentCastingSkill);
		}
		#endregion

		#region Private Methods
		public void SetSkillAffacterLayer(bool isAlly)
		{
			for (int i = 0; i < skillCount; i++)
			{
				heroSkills[i].SetAffacterLayer(isAlly);
			}
		}

		/// <summary>
		/// Clears the queue and restarts the cooldowns of all non-attack skills except the one
		/// being cast.
		/// </summary>
		public void RestartCooldownSkills()
		{
			theNextCastingSkill = null;
			for (int i = 1; i < skillCount; i++) //ignore the first skill (nomal attack)
			{
				if (currentCastingSkill!=heroSkills[i])
				{
					heroSkills[i].RestartCooldown();
				}
			}
		}
		#endregion
	}
}
