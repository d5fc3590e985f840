/*
 * Serializable description of one skill tied to a creep id. It holds its numeric id, display name,
 * description text and icon sprite, all reached through plain get/set properties.
 */
using UnityEngine;

namespace CreepSystem.Models
{
    [System.Serializable]
    public class CreepSkill
    {
        [SerializeField]
        private CreepId creepId;
        [SerializeField]
        private int id;
        [SerializeField]
        private string skillName;
        [SerializeField]
        private string description;
        /// <summary>
        /// Sprite asset reference serialized by Unity along with the other fields.
        /// </summary>
        [SerializeField]
        private Sprite icon;

        public CreepSkill()
        {
            
        }

        public string SkillName
        {
            get { return skillName; }
            set { skillName = value; }
        }

        public CreepId CreepId
        {
            get { return creepId; }
            set { creepId = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public Sprite Icon
        {
            get { return icon; }
            set { icon = value; }
        }
    }					
}
