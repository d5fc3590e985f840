/*
 * Loads one hero's skill tables from five CSV paths: four per-level skill grids and one text grid.
 * The constructor stores the paths, fills the text dictionary and calls Init. Init parses the four level
 * grids into per-level dictionaries, which GetSkillData then indexes by skill id 0 to 3 and by
 * level. Each level grid keeps its header at index 0 of both dimensions, with levels across the
 * second dimension and field names down the first.
 */
using Common.Utilities;
using GameConfigs;
using global::Hero.Models;
using SkillSystem.Data;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using CSVReader = Common.Utilities.CSVReader;
using Debug = UnityEngine.Debug;

namespace Hero.Skills
{
    public class BaseSkillSet
    {
        #region Member Variable

        private string[] _pathSkill;

        [SerializeField] private Dictionary<int, BaseHeroSkill> _skill1Data = new Dictionary<int, BaseHeroSkill>();
        [SerializeField] private Dictionary<int, BaseHeroSkill> _skill2Data = new Dictionary<int, BaseHeroSkill>();
        [SerializeField] private Dictionary<int, BaseHeroSkill> _skill3Data = new Dictionary<int, BaseHeroSkill>();
        [SerializeField] private Dictionary<int, BaseHeroSkill> _skill4Data = new Dictionary<int, BaseHeroSkill>();
        [SerializeField] private Dictionary<int, SkillTextDataStruct> _skillTextDataDictionary = new Dictionary<int, SkillTextDataStruct>();

        #endregion

        #region Constructors

        public BaseSkillSet(string[] skillFilePath)
        {
            _pathSkill = skillFilePath;

            // The length check only logs; ParseSkillTextData runs next and reads index 4 either
            // way.
            if (_pathSkill.Length != 5)
            {
                Debug.LogError("Dữ liệu bị thiếu");
            }

            ParseSkillTextData();
            Init();
        }

        private void ParseSkillTextData()
        {
            // Skill id i takes its two strings from cells [0,i] and [1,i], so the text grid needs
            // at least two entries on the first index and four on the second.
            var data = Common.Utilities.CSVReader.SplitCsvGrid(_pathSkill[4]);
            
            _skillTextDataDictionary.Add(0, new SkillTextDataStruct(data[0, 0], data[1, 0]));
            _skillTextDataDictionary.Add(1, new SkillTextDataStruct(data[0, 1], data[1, 1]));
            _skillTextDataDictionary.Add(2, new SkillTextDataStruct(data[0, 2], data[1, 2]));
            _skillTextDataDictionary.Add(3, new SkillTextDataStruct(data[0, 3], data[1, 3]));
        }

        public SkillTextDataStruct GetTextData(int skillId)
        {
            // Ids outside 0 to 3 have no entry, and the dictionary indexer throws
            // KeyNotFoundException for them.
            return _skillTextDataDictionary[skillId];
        }
        
        private void Init()
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            
            // Paths 0 to 3 map in order to skill ids 0 to 3, matching the switch in GetSkillData.
            string[,] data = CSVReader.SplitCsvGrid(_pathSkill[0]);
            string[,] data1 = CSVReader.SplitCsvGrid(_pathSkill[1]);
            string[,] data2 = CSVReader.SplitCsvGrid(_pathSkill[2]);
            string[,] data3 = CSVReader.SplitCsvGrid(_pathSkill[3]);
            watch.Stop();

            watch.Reset();
            watch.Start();
            _skill1Data = ParseSkillData(data, 0);
            _skill2Data = ParseSkillData(data1, 1);
            _skill3Data = ParseSkillData(data2, 2);
            _skill4Data = ParseSkillData(data3, 3);
            watch.Stop();
        }

        public BaseHeroSkill GetSkillData(int skillId, int skillLevel)
        {
            // A level above SKILL_MAX_LEVEL or an unknown skill id returns null, but an in-range
            // level that the grid did not list throws KeyNotFoundException from the dictionary.
            if (skillLevel <= GameConfigManager.Instance.GetValue().SKILL_MAX_LEVEL)
            {
                switch (skillId)
                {
                    case 0:
                        return _skill1Data[skillLevel];
                    case 1:
                        return _skill2Data[skillLevel];
                    case 2:
                        return _skill3Data[skillLevel];
                    case 3:
                        return _skill4Data[skillLevel];
                    default:
                        return null;
                }
            }
            return null;
        }

        #endregion

        #region public Functions

        public Dictionary<int, BaseHeroSkill> ParseSkillData(string[,] data, int skillId)
        {
            Dictionary<int, BaseHeroSkill> skillDataDictionary = new Dictionary<int, BaseHeroSkill>();
            BaseHeroSkill skillData = new BaseHeroSkill();
            
            // Both bounds drop trailing positions: with upper bounds 10 and 5, levels come from
            // second-index columns 1 to 4 and fields from first-index rows 1 to 8, since the row
            // loop stops before endRow.
            int endColumn = data.GetUpperBound(1) - 1;
            int endRow = data.GetUpperBound(0) - 1;
            for (int index = 1; index <= endColumn; index++) // column
            {
                int skillLevel;
                // A header that fails to parse yields level 0, and two columns with the same level
                // make Add throw ArgumentException.
                int.TryParse(data[0, index], out skillLevel);

                skillData = new BaseHeroSkill();
                for (int j = 1; j < endRow; j++) // row
                {
                    string fieldKey = data[j, 0];
                    string fieldValue = data[j, index];
                    // Blank keys or cells are skipped, so a level can carry fewer fields than the
                    // grid has rows.
                    if ((string.IsNullOrEmpty(fieldKey)) || (string.IsNullOrEmpty(fieldValue)))
                    {
                        continue;
                    }
                    skillData.SkillData.Add(fieldKey, fieldValue);
                }
                skillDataDictionary.Add(skillLevel, skillData);
            }
            return skillDataDictionary;
        }

        #endregion
    }
}
