using Inventory.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class ItemUnequipedEvent : IGameEvent
    {
        public BaseItem UnequipedItem;

        public ItemUnequipedEvent(BaseItem unequipedItem)
        {
            UnequipedItem = unequipedItem;
        }
    }
}
