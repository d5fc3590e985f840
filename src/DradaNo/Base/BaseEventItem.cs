using System;
using Inventory.Models;

namespace DradaNo.Base
{
    [Serializable]
    public class BaseEventItem : BaseItem
    {
        public BaseEventItem()
        {
            Type = ItemType.EventItem;
        }
    }
}
