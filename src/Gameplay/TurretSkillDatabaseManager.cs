/*
 * Treats turret ids as 1-based positions in the list, so id 1 reads element 0. Ids of 0 or less,
 * or beyond the count, give an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay {
	public class TurretSkillDatabaseManager : MonoBehaviour {
		[SerializeField]
		private List<TurretSkillDatabase> skillDatabase = new List<TurretSkillDatabase>();

		public List<VisualSkillDataConfig> GetTurretSkillInfoData(int turretId, int skillID, int level) {
			if(turretId > 0 && turretId - 1 < skillDatabase.Count) return skillDatabase[turretId - 1].GetSkillData(skillID, level);
			return new List<VisualSkillDataConfig>();
		}
	}
}
