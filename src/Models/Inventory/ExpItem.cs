using System;
using Inventory.Models;

namespace Models.Inventory
{
    [Serializable]
    public class ExpItem : BaseItem
    {
        public int ExpValue;

        public ExpItem()
        {
            Type = ItemType.HeroExpItem;
        }

        public override string GetDetailString()
        {
            return string.Format("+{0:N0} Exp", ExpValue);
        }
    }
}
