/*
 * Describes one stage as an id plus an ordered list of map ids. The helpers test whether a map
 * belongs to the stage and whether it is first or last in that order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MapSystem.Model
{

    [System.Serializable]
    public class StageData
    {
        /// <summary>
        /// Actual data
        /// </summary>
        [SerializeField]
        public int StageId;

        [SerializeField]
        public List<int> MapList;

        public bool ContainMap(int mapId)
        {
            return MapList.Contains(mapId);
        }

        public bool IsLastMapOfStage(int mapId)
        {
            // The last map is read by index, so an empty MapList throws here, just as it does in
            // the first-map check.
            return MapList[MapList.Count - 1] == mapId;
        }

        public bool IsFirstMapOfStage(int mapId)
        {
            return MapList[0] == mapId;
        }
    }
}
