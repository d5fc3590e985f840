/*
 * Holds the display data for a turret's two skills. Skill id 0 maps to skill1Data and 1 to
 * skill2Data; any other id returns an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay {
	public class TurretSkillDatabase : MonoBehaviour {
		[SerializeField]
		private int turretId = 1;

		[SerializeField]
		private ParticularHeroSkillData skill1Data = new ParticularHeroSkillData();

		[SerializeField]
		private ParticularHeroSkillData skill2Data = new ParticularHeroSkillData();

		public int TurretId {
			get { return turretId; }
		}

		public List<VisualSkillDataConfig> GetSkillData(int skillID, int level) {
			switch(skillID) {
				case 0:
					return skill1Data.GetSkillData(level);
				case 1:
					return skill2Data.GetSkillData(level);
				default:
					return new List<VisualSkillDataConfig>();
			}
		}
	}
}
