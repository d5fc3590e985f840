/*
 * Unity asset, created from the asset menu, that holds boss definitions. LoadDataFromCSV fills it
 * by running BossDataReader and taking that reader's collections by reference. BossEvent is not
 * touched by that load and keeps whatever the asset already holds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BossSystem.Data
{
    [CreateAssetMenu(fileName = "Boss Data", menuName = "Boss/Boss Database")]
    public class BossDatabase : ScriptableObject
    {
        [SerializeField]
        public List<BossModel> BossList = new List<BossModel>();

        [SerializeField]
        public Dictionary<BossId, List<BossModel>> DailyBossList = new Dictionary<BossId, List<BossModel>>();

        [SerializeField]
        public Dictionary<int, List<BossModel>> ChapterBossList = new Dictionary<int, List<BossModel>>();

        [SerializeField]
        public List<BossModel> BossEvent = new List<BossModel>();

        public void LoadDataFromCSV()
        {
            var bossDataReader = new BossDataReader();
            BossList = bossDataReader.BossList;
            DailyBossList = bossDataReader.DailyBossList;
            ChapterBossList = bossDataReader.ChapterBossList;
        }
    }
}
