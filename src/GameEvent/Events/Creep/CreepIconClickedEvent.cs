using CreepSystem.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Creep
{
    public class CreepIconClickedEvent : IGameEvent
    {
        public CreepId Id;

        public CreepIconClickedEvent(CreepId id)
        {
            Id = id;
        }
    }
}
