using Inventory.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class MultipickItemEvent : IGameEvent
    {
        public bool IsAddItem;
        public BaseItem Item;
        public int SlotId;

        public MultipickItemEvent(bool isAddItem, BaseItem item, int slotId)
        {
            IsAddItem = isAddItem;
            Item = item;
            SlotId = slotId;
        }
    }
}
