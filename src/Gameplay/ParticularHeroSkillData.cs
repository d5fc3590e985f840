/*
 * Serializable bundle of one skill's display configs and its passive flag, turned into key/value
 * rows for a given level. Single-value configs come first, one row each. Each pair config then
 * adds two rows, value and then duration. For example, two single configs and one pair config give
 * four rows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay {
	[System.Serializable]
	public class ParticularHeroSkillData {
		[SerializeField] private bool isPassive;

		[SerializeField] private List<SingleValueConfig> singleValueData = new List<SingleValueConfig>();

		[SerializeField] private List<PairValueConfig> pairValueData = new List<PairValueConfig>();

		public bool IsPassive {
			get { return isPassive; }
		}

		/// <summary>
		/// The level goes to every config unchanged, and each config clamps it into its own table.
		/// </summary>
		public List<VisualSkillDataConfig> GetSkillData(int level) {
			List<VisualSkillDataConfig> skillData = new List<VisualSkillDataConfig>();
			VisualSkillDataConfig eachSkillData;
			eachSkillData = new VisualSkillDataConfig();
			for(int i = 0; i < singleValueData.Count; i++) {
				eachSkillData.key = singleValueData[i].SkillUse;
				eachSkillData.value = singleValueData[i].GetIndexValueToString(level);
				skillData.Add(eachSkillData);
			}
			for(int i = 0; i < pairValueData.Count; i++) {
				eachSkillData.key = pairValueData[i].GetSkillValueKeyWord();
				eachSkillData.value = pairValueData[i].GetIndexValueToString(level);
				skillData.Add(eachSkillData);
				
				eachSkillData.key = pairValueData[i].GetSkillDurationKeyWord();
				eachSkillData.value = pairValueData[i].GetIndexDurationToString(level);
				skillData.Add(eachSkillData);
			}
			return skillData;
		}
	}
}
