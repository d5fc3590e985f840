using CreepSystem.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Creep
{
    public class CreepLevelUpEvent : IGameEvent
    {
        public CreepId CreepId;
        public int Level;

        public CreepLevelUpEvent(CreepId creepId, int level)
        {
            CreepId = creepId;
            Level = level;
        }
    }
}
