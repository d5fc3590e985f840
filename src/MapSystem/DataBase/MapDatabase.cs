using System.Collections.Generic;
using MapSystem.Model;
using UnityEngine;

namespace MapSystem.DataBase
{
    // The campaign's stages in play order, their maps, each stage's background and chest.
    [CreateAssetMenu(fileName = "Map Database", menuName = "Map/Database")]
    public class MapDatabase : ScriptableObject
    {
        public List<StageData> Stages = new List<StageData>();
        public List<GameplayBackground> StageBackgrounds = new List<GameplayBackground>();
        public List<MapItem> Maps = new List<MapItem>();
        public List<ChestRewardDataModel> Chests = new List<ChestRewardDataModel>();
    }
}
