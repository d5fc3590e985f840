/*
 * Holds one skill's id and a name-to-value table, and formats that table as two column texts whose
 * lines match up.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace Hero.Models
{
    [Serializable]
    public class BaseHeroSkill
    {
        [SerializeField] private int _id;
        /// <summary>
        /// Not marked for Unity serialization, and Unity's serializer doesn't store Dictionary
        /// anyway, so only _id survives it.
        /// </summary>
        private Dictionary<string, string> _skillData = new Dictionary<string, string>();
        
        public Dictionary<string, string> SkillData
        {
            get => _skillData;
            set => _skillData = value;
        }

        public int Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Starts with a blank line so each key lines up with its value under the level header from
        /// GetSkillValues. Example: a table of Damage to 100 gives a blank line, then Damage:,
        /// beside Level 2, then 100.
        /// </summary>
        public string GetAttribute()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("\n");
            foreach (var item in _skillData)
            {
                stringBuilder.Append(item.Key + ":\n");
            }

            return (stringBuilder).ToString();
        }

        /// <summary>
        /// The level only sets the header line; the values come straight from the table.
        /// </summary>
        public string GetSkillValues(int level)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("Level " + level + "\n");
            foreach (var item in _skillData)
            {
                stringBuilder.Append(item.Value + "\n");
            }
            return (stringBuilder).ToString();
        }
    }
}
