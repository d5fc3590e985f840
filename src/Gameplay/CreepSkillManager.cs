/*
 * Chooses and triggers a creep's skills. SelectSkillToCast prefers the highest-index ready skill
 * and falls back to index 0, while a skill lock restricts it to index 0; each pick also stores the
 * skill's range scaled by a random factor. The controller then reads the pick through
 * CastSelectedSkill, and CurrentCastingSkill tracks the skill being cast so CastSkillWithID can
 * decide whether a new skill may interrupt it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gameplay
{
    public class CreepSkillManager : MonoBehaviour
    {
        [SerializeField] private CreepSkill currentCastingSkill;
        [SerializeField] private CreepSkill theNextCastingSkill;
        [SerializeField] private float attackRange;
        [SerializeField]
        private int firstSkillToCast = -1;
        /// <summary>
        /// Index 0 is treated as the basic attack: it is the fallback and lock choice, and silence
        /// skips it.
        /// </summary>
        [SerializeField] private List<CreepSkill> creepSkills = new List<CreepSkill>();

        public CreepSkill CurrentCastingSkill
        {
            get
            {
                return currentCastingSkill;
            }
            set
            {
                currentCastingSkill = value;
            }
        }

        public CreepSkill TheNextCastingSkill
        {
            get
            {
                return theNextCastingSkill;
            }

            set
            {
                theNextCastingSkill = value;
            }
        }

        public float AttackRange
        {
            get
            {
                return attackRange;
            }

            set
            {
                // The stored range is scaled by a random factor between 0.8 and 1 each time it is
                // set, so 2.5 becomes a value from 2.0 to 2.5.
                attackRange = value * Random.Range(0.8F, 1F);
            }
        }

        public CreepSkill SelectSkillToCast(bool isCurrentLock)
        {
            try
            {
                // Under a skill lock only skill 0 is considered, and when it is not ready the pick
                // is cleared to null.
                if (isCurrentLock)
                {
                    if (creepSkills[0].IsAvailable())
                    {
                        TheNextCastingSkill = creepSkills[0];
                        AttackRange = TheNextCastingSkill.GetSkillAttackRange();
                    }
                    else
                        TheNextCastingSkill = null;
                    return TheNextCastingSkill;
                }

                // Scans from the last skill down to index 0. Example: with basic, s1 and s2 where
                // s2 is cooling down and s1 is ready, s1 is picked. When nothing is ready, null is
                // returned and the previous TheNextCastingSkill is left as it was.
                for (int i = creepSkills.Count; i > 0; i--)
                {
                    if (creepSkills[i - 1].IsAvailable())
                    {
                        TheNextCastingSkill = creepSkills[i - 1];
                        AttackRange = TheNextCastingSkill.GetSkillAttackRange();
                        return TheNextCastingSkill;
                    }
                }
                if (creepSkills[0].IsAvailable())
                {
                    TheNextCastingSkill = creepSkills[0];                 
                    AttackRange = TheNextCastingSkill.GetSkillAttackRange();
                    return TheNextCastingSkill;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Needs a prior non-null selection; the pick is cleared after triggering so it is used
        /// once.
        /// </summary>
        public void CastSelectedSkill()
        {
            TheNextCastingSkill.OnTriggerSkill();
            TheNextCastingSkill = null;
        }

        public void CastSkillWithID(int skillID)
        {
            // With no cast in progress any skill triggers. While casting, skill 0 always triggers
            // (its own ready check still applies), and other skills only replace a cast marked
            // isStopable, after breaking it.
            if (!CurrentCastingSkill)
            {
                creepSkills[skillID].OnTriggerSkill();
            }
            else
            {
                if(skillID == 0)
                {
                    creepSkills[skillID].OnTriggerSkill();
                }
                else
                {
                    if (currentCastingSkill.isStopable)
                    {
                        currentCastingSkill.OnBreakCastingSkill();
                        creepSkills[skillID].OnTriggerSkill();
                    }
                }
            }
        }

        public void SetSkillSilentStatus(bool isSilent)
        {
            // Starts at index 1, so the basic attack is never silenced.
            for (int i = 1; i < creepSkills.Count; i++)
            {
                creepSkills[i].GetSilent(isSilent);
            }
        }

        public void SetSkillAffacterLayer(bool isAlly)
        {
            for (int i = 0; i < creepSkills.Count; i++)
            {
                creepSkills[i].SetAffacterLayer(isAlly);
            }
        }

        public void InitSkill()
        {
            for (int i = 0; i < creepSkills.Count; i++)
            {
            }
        }

        public void GetSkillLevel(int level)
        {
            for (int i = 0; i < creepSkills.Count; i++)
            {
                // Every skill receives the same level.
                creepSkills[i].GetSkillStatsOnLevel(level);
            }
        }
    }
}
