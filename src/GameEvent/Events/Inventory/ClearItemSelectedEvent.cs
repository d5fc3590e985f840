using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class ClearItemSelectedEvent : IGameEvent
    {
    }
}
