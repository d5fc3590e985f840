using System.Collections.Generic;
using CreepSystem.Models;
using UnityEngine;
using UnityEngine.UI;

namespace CreepSystem.UI_Manager
{
    // Shows the skill of the creep on the detail panel, picked from the serialized skill list.
    public class CreepSkillUi : MonoBehaviour
    {
        [SerializeField] private List<CreepSkill> skills = new List<CreepSkill>();
        [SerializeField] private Image skillIcon;
        [SerializeField] private Text skillName;
        [SerializeField] private Text skillDescription;

        public void Refresh(BaseCreepModel creep)
        {
            var skill = creep == null ? null : skills.Find(s => s.CreepId == creep.CreepId);
            gameObject.SetActive(skill != null);
            if (skill == null) return;
            if (skillIcon != null) skillIcon.sprite = skill.Icon;
            if (skillName != null) skillName.text = GameSettingManager.GetString(skill.SkillName);
            if (skillDescription != null) skillDescription.text = GameSettingManager.GetString(skill.Description);
        }
    }
}
