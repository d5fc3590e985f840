using Assets.Scripts.Inventory.UIControler;
using Common.Utilities;
using Database;
using GameEvent.Contracts;
using Inventory.Models;

namespace GameEvent.Events
{
    public class ItemClickEvent : IGameEvent
    {
        public BaseItem Item;
        public int ItemId;
        public int SlotId;
        public ActionType Type;

        public ItemClickEvent()
        {
        }

        public ItemClickEvent(int itemId)
        {
            ItemId = itemId;
            Item = Singleton<DatabaseManager>.Instance.ItemDatabaseManager.GetItemById(itemId);
        }
    }
}
