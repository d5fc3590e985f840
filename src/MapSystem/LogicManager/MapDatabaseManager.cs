using System.Collections.Generic;
using Common.Utilities;
using MapSystem.DataBase;
using MapSystem.Model;
using Newtonsoft.Json;
using UnityEngine;

namespace MapSystem.LogicManager
{
    // Campaign maps in play order (stage by stage) and the player's stars on them, saved to /map.dat.
    public class MapDatabaseManager
    {
        private const string storageFile = "/map.dat";
        private readonly MapDatabase database;
        private readonly List<int> mapOrder = new List<int>();
        private MapUserData userData;

        public MapDatabaseManager()
        {
            database = Resources.Load<MapDatabase>("Data/Map/Map Database");
            foreach (var stage in database.Stages) mapOrder.AddRange(stage.MapList);
            userData = FileHelper.LoadPlayerResourceFromFile<MapUserData>(storageFile) ?? new MapUserData();
        }

        public List<StageData> StagesData => database.Stages;

        public string JsonDataFormat
        {
            get => JsonConvert.SerializeObject(userData);
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                userData = JsonConvert.DeserializeObject<MapUserData>(value);
                SaveData();
            }
        }

        public void SaveData()
        {
            FileHelper.SaveDataToFile(userData, storageFile);
        }

        public MapItem GetMapItem(int mapId) => database.Maps.Find(m => m.MapId == mapId);

        public int GetStageByMapId(int mapId) => database.Stages.FindIndex(s => s.ContainMap(mapId));

        public int GetMapIdInStage(int mapId)
        {
            int stage = GetStageByMapId(mapId);
            return stage < 0 ? -1 : database.Stages[stage].MapList.IndexOf(mapId);
        }

        // The next map in play order, or -1 past the last one or, unless isCrossStage, past the stage's last map.
        public int GetNextMapId(int mapId, bool isCrossStage) => GetNeighbourMapId(mapId, 1, isCrossStage);

        public int GetPreviousMapId(int mapId, bool isCrossStage) => GetNeighbourMapId(mapId, -1, isCrossStage);

        private int GetNeighbourMapId(int mapId, int step, bool isCrossStage)
        {
            int index = mapOrder.IndexOf(mapId);
            if (index < 0 || index + step < 0 || index + step >= mapOrder.Count) return -1;
            int neighbour = mapOrder[index + step];
            return isCrossStage || GetStageByMapId(neighbour) == GetStageByMapId(mapId) ? neighbour : -1;
        }

        public bool IsLastMap(int mapId) => mapOrder.Count > 0 && mapOrder[mapOrder.Count - 1] == mapId;

        public int GetStar(int mapId) => userData.Stars.TryGetValue(mapId, out var star) ? star : 0;

        public void SetStar(int mapId, int star)
        {
            userData.Stars[mapId] = star;
            SaveData();
        }

        public int GetTotalStar(int stageId)
        {
            if (stageId < 0 || stageId >= database.Stages.Count) return 0;
            int total = 0;
            foreach (var mapId in database.Stages[stageId].MapList) total += GetStar(mapId);
            return total;
        }

        public int GetStarOfLastMap(int stageId)
        {
            if (stageId < 0 || stageId >= database.Stages.Count) return 0;
            var maps = database.Stages[stageId].MapList;
            return GetStar(maps[maps.Count - 1]);
        }

        public bool IsStageClearedWithFullStar(int stageId)
        {
            return stageId >= 0 && stageId < database.Stages.Count && GetTotalStar(stageId) == 3 * database.Stages[stageId].MapList.Count;
        }

        public bool IsPassMap(int mapId, int minStar) => GetStar(mapId) >= minStar;

        public GameplayBackground GetBackground(int stageId) => database.StageBackgrounds[stageId];

        public ChestRewardDataModel GetChestData(int stageId) => database.Chests.Find(c => c.StageId == stageId);

        public void EnterMap(int mapId, out bool isNew)
        {
            isNew = !userData.EnteredMaps.Contains(mapId);
            if (!isNew) return;
            userData.EnteredMaps.Add(mapId);
            SaveData();
        }
    }
}
