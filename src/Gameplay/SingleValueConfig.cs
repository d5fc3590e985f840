/*
 * Asset with one float per skill level plus display settings. GetIndexValue feeds the skill
 * classes' cooldown and damage, and GetIndexValueToString feeds the info rows. Indices are
 * clamped, so levels past the end reuse the last value; the array must not be empty.
 */
using UnityEngine;

namespace Gameplay {
	[CreateAssetMenu]
	public class SingleValueConfig : ScriptableObject {
		[Space(10), Header("Database")]
		[SerializeField] private string skillUse = string.Empty;

		[SerializeField, Tooltip("Hậu tố")] private string suffixes = string.Empty;

		[SerializeField, Tooltip("Definition là giá trị nhất định, Rate là tỷ lệ")] private ValueType valueType = ValueType.Definition;

		[SerializeField] private float[] affectDuration = new float[0];

		public string SkillUse {
			get { return GameSettingManager.GetString(skillUse); }
		}

		public float GetIndexValue(int index) {
			index = Mathf.Clamp(index, 0, affectDuration.Length - 1);
			return affectDuration[index];
		}

		public string GetIndexValueToString(int index) {
			index = Mathf.Clamp(index, 0, affectDuration.Length - 1);
			switch(valueType) {
				case ValueType.Rate:
					// Rate values are scaled by 100 and shown as a percent, so 1.5 becomes "150%"
					// followed by the suffix.
					return (affectDuration[index]*100).ToString() + "%" + suffixes;
				case ValueType.Definition:
					return affectDuration[index].ToString() + suffixes;
			}
			return "Out of range";
		}
	}
}
