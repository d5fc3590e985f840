using System;
using Inventory.Models;

namespace Models.Inventory
{
    [Serializable]
    public class FragmentItem : BaseItem
    {
        public int ItemCraftedId;
        public int CraftValue;
        public int CraftCost;
        public bool Equipable;

        public FragmentItem()
        {
            Type = ItemType.Fragment;
        }
    }
}
