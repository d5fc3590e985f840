/*
 * Looks up skill display rows and passive flags in a list of per-hero skill databases. Both
 * methods stop at the first entry whose HeroID matches, so later duplicates are never read. An
 * unknown hero yields an empty list or false.
 */
using System.Collections.Generic;
using Hero.Data;
using UnityEngine;

namespace Gameplay {
	public class HeroSkillDatatbaseManager : MonoBehaviour {
		[SerializeField] private List<HeroSkillDatabase> skillDatabase = new List<HeroSkillDatabase>();

		public List<VisualSkillDataConfig> GetHeroSkillInfoData(HeroId heroID, int skillID, int level) {
			int skillDatabaseCount = skillDatabase.Count;
			for(int i = 0; i < skillDatabaseCount; i++) {
				if(skillDatabase[i].HeroID == heroID) {
					// The skill id and level are passed through unchanged. Any range handling
					// belongs to the matched database.
					return skillDatabase[i].GetSkillData(skillID, level);
				}
			}
			return new List<VisualSkillDataConfig>();
		}

		public bool IsPassive(HeroId heroId, int skillId) {
			int skillDatabaseCount = skillDatabase.Count;
			for(int i = 0; i < skillDatabaseCount; i++) {
				if(skillDatabase[i].HeroID == heroId) {
					return skillDatabase[i].IsPassive(skillId);
				}
			}
			return false;
		}
	}
}
