using Inventory.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class EquipItemEvent : IGameEvent
    {
        public BaseItem ItemEquiped;
        public BaseItem ItemUnequiped;

        public EquipItemEvent(BaseItem itemEquiped, BaseItem itemUnequiped)
        {
            ItemEquiped = itemEquiped;
            ItemUnequiped = itemUnequiped;
        }
    }
}
