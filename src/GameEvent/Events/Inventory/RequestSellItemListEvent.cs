using System.Collections.Generic;
using Inventory.Models;
using GameEvent.Contracts;

namespace GameEvent.Events.Inventory
{
    public class RequestSellItemListEvent : IGameEvent
    {
        public List<BaseItem> Items;

        public RequestSellItemListEvent(List<BaseItem> items)
        {
            Items = items;
        }
    }
}
