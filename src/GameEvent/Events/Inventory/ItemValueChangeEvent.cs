using Inventory.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class ItemValueChangeEvent : IGameEvent
    {
        public BaseItem Item;

        public ItemValueChangeEvent(BaseItem item)
        {
            Item = item;
        }
    }
}
