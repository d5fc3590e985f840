using System;
using Hero.Models;
using Inventory.Models;

namespace Models.Inventory
{
    [Serializable]
    public class NormalItem : BaseItem
    {
        public HeroAttribute Attributes = new HeroAttribute();
        public bool Equipable = true;

        public NormalItem()
        {
            Type = ItemType.NormalItem;
        }

        public override string GetDetailString()
        {
            return Attributes.ToString();
        }
    }
}
