using CreepSystem.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Creep
{
    public class CreepUnlockEvent : IGameEvent
    {
        public CreepId creepId;

        public CreepUnlockEvent(CreepId id)
        {
            creepId = id;
        }
    }
}
