/*
 * Root of the player's creep save: level and unlock entries keyed by creep id, plus ordered team
 * slots where None marks an empty slot.
 */
using System.Collections.Generic;

namespace CreepSystem.Models
{
    [System.Serializable]
    public class CreepDataFile : SaveableClass
    {
        public Dictionary<CreepId, CreepData> PlayerCreepList = new Dictionary<CreepId, CreepData>();
        public List<CreepId> TeamList = new List<CreepId>();

        public CreepDataFile()
        {
            PlayerCreepList = new Dictionary<CreepId, CreepData>();
            TeamList = new List<CreepId>();
        }


        /// <summary>
        /// Get-or-add by id: an existing entry wins and the passed object is then ignored.
        /// </summary>
        public CreepData GetCreepData(CreepData data)
        {
            if (!PlayerCreepList.ContainsKey(data.CreepId))
            {
                PlayerCreepList.Add(data.CreepId, data);
            }

            return PlayerCreepList[data.CreepId];
        }
    }
}
