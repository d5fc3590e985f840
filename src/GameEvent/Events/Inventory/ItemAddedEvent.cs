using Inventory.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class ItemAddedEvent : IGameEvent
    {
        public BaseItem Item;

        public ItemAddedEvent(BaseItem item)
        {
            Item = item;
        }
    }
}
