/*
 * Builds boss definitions from the boss CSV resource and groups them for lookup. The constructor
 * parses every data record into a BossModel. It then groups the daily bosses by BossId, with each
 * group sorted by star, and the chapter bosses by StageId. Both grouping steps read the parsed
 * list, so parsing must run first. The grouped dictionaries hold the same BossModel instances as
 * BossList.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.BossSystem.Data;
using Common.Utilities;
using Hero.Models;

namespace BossSystem.Data
{
    public class BossDataReader
    {
        private List<BossModel> _bossList = new List<BossModel>();
        private Dictionary<BossId, List<BossModel>> _dailyBossList = new Dictionary<BossId, List<BossModel>>();
        private Dictionary<int, List<BossModel>> _chapterBossList = new Dictionary<int, List<BossModel>>();
        /// <summary>
        /// Only GetRewardData fills this map, from boss id to the integer cells found in that
        /// boss's reward record.
        /// </summary>
        private Dictionary<int, List<int>> _rewardData = new Dictionary<int, List<int>>();

        /// <summary>
        /// Resource paths handed to CSVReader.SplitCsvGrid.
        /// </summary>
        private static string _dataPath = @"Data/HeroData/BossesData";
        private static string _dataRewardPath = @"Data/HeroData/BossesReward";

        public BossDataReader()
        {
            ParseData();
            PrepareDailyBossData();
            PrepareChapterBoss();
        }

        public List<BossModel> BossList
        {
            get { return _bossList; }
        }

        public Dictionary<BossId, List<BossModel>> DailyBossList
        {
            get { return _dailyBossList; }
        }

        public Dictionary<int, List<BossModel>> ChapterBossList
        {
            get { return _chapterBossList; }
        }


        /// <summary>
        /// The grid is indexed [field, record]. i walks the records starting at 1 to skip the
        /// header record, and fields 0 to 20 hold the fixed columns. A record whose first cell is
        /// not an integer is skipped. Once a record is accepted, any malformed number or unknown
        /// enum name throws and aborts the whole load.
        /// </summary>
        private void ParseData()
        {
            var grid = CSVReader.SplitCsvGrid(_dataPath, true);
            var col = grid.GetUpperBound(1);
            var row = grid.GetUpperBound(0);

            for (int i = 1; i <= col; i++)
            {
                int id;
                if (int.TryParse(grid[0, i], out id))
                {
                    var dataModel = new BossModel();
                    dataModel.Id = id;
                    dataModel.Name = grid[1, i];
                    dataModel.BossId = (BossId)System.Enum.Parse(typeof(BossId), grid[2, i]);
                    var attribute = new HeroAttribute();
                    attribute.Damage = int.Parse(grid[3, i]);
                    attribute.Health = int.Parse(grid[4, i]);
                    attribute.Armor = int.Parse(grid[5, i]);
                    attribute.CritRate = int.Parse(grid[6, i]);
                    attribute.CritDamage = int.Parse(grid[7, i]);
                    attribute.MagicDamage = int.Parse(grid[8, i]);
                    attribute.DodgeRate = int.Parse(grid[9, i]);
                    attribute.CoolDownReduction = int.Parse(grid[10, i]);
                    attribute.MoveventSpeed = int.Parse(grid[11, i]);
                    attribute.HealthRegen = int.Parse(grid[12, i]);
                    attribute.MagicResist = int.Parse(grid[13, i]);
                    attribute.AttackSpeed = int.Parse(grid[14, i]);
                    dataModel.Attribute = attribute;
                    dataModel.Star = int.Parse(grid[15, i]);
                    // The cell is parsed as an int, so a fractional multiplier in the CSV throws
                    // instead of loading.
                    dataModel.MultiFactor = int.Parse(grid[16, i]);
                    dataModel.StageId = int.Parse(grid[17, i]);
                    dataModel.LifeTime = int.Parse(grid[18, i]);
                    dataModel.Level = int.Parse(grid[19, i]);
                    dataModel.BossType = (BossType)System.Enum.Parse(typeof(BossType), grid[20, i]);

                    // Fields from 21 onward are id/count pairs. A pair is kept only when its id
                    // parses and is zero or more; for example, cells 5,100,-1,0 yield one reward
                    // (5, 100). The loop stops before the last field index, so a pair starting
                    // there is not read.
                    var reward = new RewardAndGiftStruct();
                    for (int idx = 21; idx < row; idx += 2)
                    {
                        // Reuses id as scratch space; the boss id has already been copied into the
                        // model.
                        if (int.TryParse(grid[idx, i], out id) && id >= 0)
                        {
                            int number = int.Parse(grid[idx + 1, i]);
                            reward.rewardID = id;
                            reward.rewardValue = number;
                            dataModel.RewardListItem.Add(reward);
                        }
                    }
                    _bossList.Add(dataModel);
                }
            }
        }

        /// <summary>
        /// Reads the reward CSV with the same [field, record] layout. For each record with an
        /// integer boss id, it collects every integer cell from field 2 onward and drops null or
        /// non-numeric cells. A repeated boss id makes Dictionary.Add throw.
        /// </summary>
        private void GetRewardData()
        {
            var grid = CSVReader.SplitCsvGrid(_dataRewardPath, true);
            var col = grid.GetUpperBound(1);
            var row = grid.GetUpperBound(0);

            for (int i = 1; i <= col; i++)
            {
                int idBoss;
                if (int.TryParse(grid[0, i], out idBoss))
                {
                    var rewardItem = new List<int>();
                    int id;
                    for (int j = 2; j <= row; j++)
                    {
                        if (grid[j, i] != null)
                        {
                            if (int.TryParse(grid[j, i], out id))
                            {
                                rewardItem.Add(id);
                            }
                        }
                    }
                    _rewardData.Add(idBoss, rewardItem);
                }
            }
        }

        /// <summary>
        /// Only DailyBoss records are grouped. Each BossId group is then sorted by Star through
        /// BossModel.CompareTo, and that order fixes the indexes used by saved daily records.
        /// </summary>
        private void PrepareDailyBossData()
        {
            for (int i = 0; i < _bossList.Count; i++)
            {
                var boss = _bossList[i];
                var bossId = boss.BossId;
                if (boss.BossType == BossType.DailyBoss)
                {
                    if (!_dailyBossList.ContainsKey(bossId))
                    {
                        _dailyBossList.Add(bossId, new List<BossModel>());
                    }
                    _dailyBossList[bossId].Add(boss);
                }
            }

            // The keys are copied to a list so they can be reached by position in the loop.
            var keys = _dailyBossList.Keys.ToList();
            for (int i = 0; i < _dailyBossList.Keys.Count; i++)
            {
                _dailyBossList[keys[i]].Sort();
            }
        }

        /// <summary>
        /// Chapter bosses keep their CSV order within each stage and are not sorted.
        /// </summary>
        private void PrepareChapterBoss()
        {
            for (int i = 0; i < _bossList.Count; i++)
            {
                var boss = _bossList[i];
                var stageId = boss.StageId;
                if (boss.BossType == BossType.ChapterBoss)
                {
                    if (!_chapterBossList.ContainsKey(stageId))
                    {
                        _chapterBossList.Add(stageId, new List<BossModel>());
                    }
                    _chapterBossList[stageId].Add(boss);
                }
            }
        }
    }
}
