/*
 * Per-player save entry for one creep, holding its id, current level and unlock flag, with catalog
 * fields left out.
 */
namespace CreepSystem.Models
{
    [System.Serializable]
    public class CreepData
    {
        [UnityEngine.SerializeField]
        private CreepId creepId;
        [UnityEngine.SerializeField]
        private int creepLevel;
        [UnityEngine.SerializeField]
        private bool unlock;

        public CreepData(CreepId creepId, int creepLevel, bool unlock)
        {
            this.creepId = creepId;
            this.creepLevel = creepLevel;
            this.unlock = unlock;
        }

        public CreepId CreepId
        {
            get { return creepId; }
            set { creepId = value; }
        }

        public int CreepLevel
        {
            get { return creepLevel; }
            set { creepLevel = value; }
        }

        public bool Unlock
        {
            get { return unlock; }
            set { unlock = value; }
        }
        
    }
}
