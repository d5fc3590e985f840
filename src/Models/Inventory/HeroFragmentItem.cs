using System;
using Inventory.Models;

namespace Models.Inventory
{
    [Serializable]
    public class HeroFragmentItem : BaseItem
    {
        public HeroFragmentItem()
        {
            Type = ItemType.HeroFragmentItem;
        }
    }
}
