using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class RefreshInventory : IGameEvent
    {
    }
}
