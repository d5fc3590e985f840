/*
 * Asset holding a per-level table of value and duration pairs for one skill effect, along with how
 * to label and format them for display. Labels are localized through GameSettingManager.GetString.
 * Level arguments are clamped into the table, so negative levels read entry 0 and levels past the
 * end read the last entry. The table needs at least one entry, because with zero entries the clamp
 * yields -1.
 */
using UnityEngine;

namespace Gameplay {
	[CreateAssetMenu]
	public class PairValueConfig : ScriptableObject {
		[Space(10), Header("Database")]
		[SerializeField] private string skillUse = string.Empty;

		[SerializeField, Tooltip("Hậu tố cho dòng value")] private string suffixValue = string.Empty;

		[SerializeField, Tooltip("Hậu tố cho dòng duration")] private string suffixDuration = string.Empty;

		[SerializeField, Tooltip("Definition là giá trị nhất định, Rate là tỷ lệ")] private ValueType valueType = ValueType.Definition;

		[SerializeField] private SValueAndDurationSkill[] affectValueAndDuration = new SValueAndDurationSkill[0];

		public string GetSkillValueKeyWord() {
			return GameSettingManager.GetString(skillUse);
		}

		public string GetSkillDurationKeyWord() {
			// The duration label is the value label, a space, and the localized "Duration Effect"
			// text.
			return GameSettingManager.GetString(skillUse) + " " + GameSettingManager.GetString("Duration Effect");
		}

		public SValueAndDurationSkill GetValueAndDurationStats(int skillLevel) {
			skillLevel = Mathf.Clamp(skillLevel, 0, affectValueAndDuration.Length - 1);
			return affectValueAndDuration[skillLevel];
		}

		public string GetIndexValueToString(int skillLevel) {
			skillLevel = Mathf.Clamp(skillLevel, 0, affectValueAndDuration.Length - 1);
			switch(valueType) {
				case ValueType.Rate:
					// Rate values are scaled by 100 and shown as a percent with the suffix after
					// it, so 0.25 becomes "25%".
					return (affectValueAndDuration[skillLevel].value*100).ToString() + "%" + suffixValue;
				case ValueType.Definition:
					return affectValueAndDuration[skillLevel].value.ToString() + suffixValue;
			}
			// Reached only for a valueType other than Rate or Definition.
			return "Out of range";
		}

		public string GetIndexDurationToString(int skillLevel) {
			skillLevel = Mathf.Clamp(skillLevel, 0, affectValueAndDuration.Length - 1);
			return affectValueAndDuration[skillLevel].duration.ToString() + suffixDuration;
		}
	}
}
